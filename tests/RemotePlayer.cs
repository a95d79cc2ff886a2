using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocketIOClient;

/// <summary>
/// A second player as the server sees one: a socket.io client that sends the game's events with
/// the SocketData.cs payloads and keeps what it receives. The game under test runs frames while
/// it waits.
/// </summary>
public sealed class RemotePlayer : IDisposable
{
    static readonly string[] events = { "connected", "userUpdated", "joinedRoom", "privateRoomCreated", "transferCurrentTurnData", "transferPieceMoveData", "transferChatData", "playerLeft", "playerDropped" };
    readonly SocketIO socket;
    readonly ConcurrentQueue<(string name, JObject data)> received = new ConcurrentQueue<(string, JObject)>();
    public string Id;

    public RemotePlayer(string url, string name)
    {
        socket = new SocketIO(url);
        foreach (string e in events)
        {
            string eventName = e;
            socket.On(eventName, r => received.Enqueue((eventName, JObject.Parse(r.GetValue(0).GetRawText()))));
        }
        socket.ConnectAsync().Wait();
        WaitFor("connected");
        Emit("updateUser", new UserData { name = name, country = "1", image = "2", coin = "10000", is_quest = "1" });
        Id = (string)WaitFor("userUpdated")["user_id"];
    }

    public void Emit(string eventName, object data) { socket.EmitAsync(eventName, JsonConvert.SerializeObject(data)).Wait(); }

    /// <summary>The next received event of that name, running the game's frames meanwhile.</summary>
    public JObject WaitFor(string eventName, double seconds = 10)
    {
        DateTime giveUp = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < giveUp)
        {
            foreach ((string name, JObject data) item in received.ToArray())
                if (item.name == eventName)
                {
                    Drop(item);
                    return item.data;
                }
            if (UnityEngine.Host.ActiveScene != null)
                UnityEngine.Host.Frame();
            Thread.Sleep(5);
        }
        throw new TimeoutException("no " + eventName + " came");
    }

    public bool Got(string eventName) { return received.Any(i => i.name == eventName); }

    void Drop((string, JObject) item)
    {
        int count = received.Count;
        for (int i = 0; i < count && received.TryDequeue(out (string, JObject) head); i++)
            if (!head.Equals(item))
                received.Enqueue(head);
    }

    public void Dispose() { socket.DisconnectAsync().Wait(); }
}
