/*
 * Holds the player's profile, coins and room state across scenes, and keeps one Socket.IO
 * connection to the game server. Socket callbacks run on the client's threads. OnMainThread parses
 * each payload there and queues the handler into mainThreadQueue, which Update empties every
 * frame, so handlers touch Unity objects only on the main thread. Outgoing events go through Emit,
 * which drops them while there is no connection. Room requests go through EmitInRoom, which marks
 * the user as in a room so that a lost connection puts the match on hold. Relayed dice turns and
 * piece moves wait in queues and are handed out one at a time through the computer*Data fields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using VoxelBusters.NativePlugins;

/// <summary>
/// The one object that lives through every scene (made in Splash). It holds the managers, the
/// profile, the coins and the room state, and talks to the game server. Each server event is named
/// after the method that sends it, and each payload is one of the SocketData.cs classes as JSON.
/// Answers come on other threads and are handed to the main thread in Update.
/// </summary>
public class GlobalUtility : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until that has run. FBManager and the menus reach the
    /// profile and the server calls through it.
    /// </summary>
    public static GlobalUtility Instance;

    public SoundManager soundManager;
    public SocialManager socialManager;
    public FBManager fBManager;

    [Header("Profile")]
    public string id;
    /// <summary>
    /// The new modifier hides the inherited UnityEngine.Object.name, so writing this field changes
    /// the profile name, not the GameObject's name.
    /// </summary>
    public new string name;
    public string email;
    public string fbid;
    public Sprite dp;
    public string dpID;
    public Sprite countryFlag;
    public int countryFlagID;
    public string countryName;
    public int is_blocked;

    [Header("Coins and rooms")]
    public int totalCoins;
    public int lastBetAmount;
    public int roomID;
    /// <summary>
    /// Three slots, the most a room of four can hold besides the user. Awake and LeaveRoom fill
    /// every slot with an empty object, so readers never meet null.
    /// </summary>
    public JoinedRoomOpponentData[] opponents = new JoinedRoomOpponentData[3];
    public bool isConnectedInRoom;
    public bool gameOnHold;
    public int holdTime;

    [Header("Dice")]
    public int cheatedDiceValue;
    public int blockedDiceValue;

    [Header("Relayed data")]
    public string computerTurnData = string.Empty;
    /// <summary>
    /// Update sets a flag to true when it hands over the next relayed item. The reader must set it
    /// back to false before the following item is released.
    /// </summary>
    public bool isComputerTurnDataReceived;
    public string computerPieceMoveData = string.Empty;
    public bool isComputerPieceDataReceived;

    [Header("Server")]
    public string serverVersion;
    /// <summary>
    /// Stays empty until the server's welcome arrives. RegisterStoredUser sends it as the fbid of a
    /// guest that has no GuestFBID stored.
    /// </summary>
    public string totalNumberOfGuestsOnServer = string.Empty;

    public static bool isInternet;
    public static bool isConnectedToAmazonServers;
    public static bool isLoggedInToFacebook;
    public static Dropdown allCountryDropDown;

    /// <summary>Seconds a match waits for a player whose connection dropped.</summary>
    const int holdSecondsOnDrop = 30;

    SocketIO socket;
    /// <summary>
    /// This is a concurrent queue because socket threads enqueue while Update dequeues on the main
    /// thread.
    /// </summary>
    readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
    /// <summary>
    /// These plain queues are enough because the handlers that enqueue into them already run on the
    /// main thread, through mainThreadQueue.
    /// </summary>
    readonly Queue<string> relayedTurns = new Queue<string>(), relayedMoves = new Queue<string>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        for (int i = 0; i < opponents.Length; i++)
            opponents[i] = new JoinedRoomOpponentData();
        // This comes last, after Instance and the opponent slots are ready, because handlers
        // queued by the connection read both.
        ConnectToServer();
    }

    /// <summary>Closes the connection and stops further attempts to reconnect.</summary>
    void OnDestroy()
    {
        socket.Options.Reconnection = false;
        if (socket.Connected)
            socket.DisconnectAsync();
    }

    void Update()
    {
        Action action;
        // Runs every action that is waiting, including any that an earlier action queues during
        // the same loop.
        while (mainThreadQueue.TryDequeue(out action))
            action();
        // Relayed turns and moves are handed on in order, each once Dice has read the one before.
        if (!isComputerTurnDataReceived && relayedTurns.Count > 0)
        {
            // Example: two turns arrive in one frame. The first is handed over now. The second
            // waits until Dice sets isComputerTurnDataReceived back to false, then goes out on the
            // next Update.
            computerTurnData = relayedTurns.Dequeue();
            isComputerTurnDataReceived = true;
        }
        if (!isComputerPieceDataReceived && relayedMoves.Count > 0)
        {
            computerPieceMoveData = relayedMoves.Dequeue();
            isComputerPieceDataReceived = true;
        }
    }

    #region Connection

    /// <summary>
    /// The server URL comes from the GAME_SERVER_URL setting. If no answer comes within
    /// GAME_SERVER_TIMEOUT seconds (default 3) the game goes on offline.
    /// </summary>
    void ConnectToServer()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
            url = "http://127.0.0.1:3000";
        double timeout;
        // The invariant culture makes "2.5" parse the same on every device locale. A missing or
        // unreadable value falls back to 3 seconds.
        if (!double.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_TIMEOUT"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timeout))
            timeout = 3;

        socket = new SocketIO(url, new SocketIOOptions { Reconnection = true, ReconnectionAttempts = int.MaxValue });
        // OnConnected also fires after each automatic reconnect, so Connected runs again and tells
        // the server who this socket belongs to.
        socket.OnConnected += (sender, e) => mainThreadQueue.Enqueue(Connected);
        socket.OnDisconnected += (sender, reason) => mainThreadQueue.Enqueue(ConnectionLost);
        TaskCompletionSource<bool> welcomed = new TaskCompletionSource<bool>();
        // TrySetResult is used because a reconnect delivers "connected" again, and completing the
        // source a second time must not throw.
        socket.On("connected", response => { OnMainThread(response, ServerWelcome); welcomed.TrySetResult(true); });
        socket.On("userUpdated", response => OnMainThread(response, UserUpdated));
        socket.On("joinedRoom", response => OnMainThread(response, JoinedRoom));
        socket.On("privateRoomCreated", response => OnMainThread(response, PrivateRoomCreated));
        socket.On("transferCurrentTurnData", response => OnMainThread(response, data => relayedTurns.Enqueue(data.ToString())));
        socket.On("transferPieceMoveData", response => OnMainThread(response, data => relayedMoves.Enqueue(data.ToString())));
        socket.On("transferChatData", response => OnMainThread(response, ChatReceived));
        // A dropped player holds the match even when isConnectedInRoom is false; only
        // ConnectionLost checks that flag.
        socket.On("playerDropped", response => OnMainThread(response, data => PutGameOnHold()));
        socket.On("playerLeft", response => OnMainThread(response, PlayerLeft));

        socket.ConnectAsync();
        // Runs once, after whichever comes first. Example: with a timeout of 3, a server that
        // answers at 1 s releases it at 1 s, with no log. With no answer it fires at 3 s, logs,
        // and lets the splash go on offline. The continuation runs on a pool thread, which is why
        // it enqueues its work.
        Task.WhenAny(welcomed.Task, Task.Delay(TimeSpan.FromSeconds(timeout))).ContinueWith(t => mainThreadQueue.Enqueue(() =>
        {
            if (!isConnectedToAmazonServers)
                Debug.Log("Game server did not answer. Playing offline.");
            SplashScreen.canGoToStartScene = true;
        }));
    }

    void OnMainThread(SocketIOResponse response, Action<JObject> handler)
    {
        // Only the first argument of the event is read. Parsing happens on the socket thread, and
        // only the handler call is deferred.
        JObject data = JObject.Parse(response.GetValue(0).GetRawText());
        mainThreadQueue.Enqueue(() => handler(data));
    }

    void Connected()
    {
        isInternet = true;
        isConnectedToAmazonServers = true;
        Debug.Log("Connected to the game server.");
        // A returning user tells the server who this socket belongs to; one that has no id yet
        // (it logged in offline) registers first.
        if (GarvovoPrefs.GetInt("IsLoggedIn", 0) != 1)
            return;
        string storedID = GarvovoPrefs.GetString("GuestID");
        if (storedID != null)
            Emit("connectSocketWithUser", new MySocket { user_id = storedID });
        else
            RegisterStoredUser();
    }

    /// <summary>
    /// Sends the stored profile as ContinueProfileClicked does; a Facebook user sends its Facebook
    /// id and the "facebook_dp" picture, and is no guest.
    /// </summary>
    public void RegisterStoredUser()
    {
        // The fields must be set before UpdateUser, because UpdateUser sends name, email and
        // countryFlagID from the fields, not from its arguments. Example: a guest with no stored
        // prefs is sent as "Guest", country 202, picture "1", 10000 coins, is_quest 1.
        bool withFacebook = GarvovoPrefs.GetInt("LoggedInWithFB") == 1;
        name = GarvovoPrefs.GetString("GuestName", "Guest");
        email = GarvovoPrefs.GetString("GuestEmail", "guestuser@email.com");
        countryFlagID = GarvovoPrefs.GetInt("GuestCountry", 202);
        UpdateUser(withFacebook ? "facebook_dp" : GarvovoPrefs.GetString("GuestDP", "1"), GarvovoPrefs.GetString("GuestFBID", totalNumberOfGuestsOnServer), GarvovoPrefs.GetInt("TotalCoins", 10000), withFacebook ? 0 : 1);
    }

    void ConnectionLost()
    {
        isInternet = false;
        isConnectedToAmazonServers = false;
        Debug.Log("Connection to the game server lost.");
        // Outside a room a lost connection only clears the flags. Inside one, it starts the same
        // hold as a playerDropped event.
        if (isConnectedInRoom)
            PutGameOnHold();
    }

    void PutGameOnHold()
    {
        gameOnHold = true;
        // Each drop restarts the hold at the full 30 seconds.
        holdTime = holdSecondsOnDrop;
    }

    void ServerWelcome(JObject data)
    {
        // A missing key casts to null rather than throwing.
        serverVersion = (string)data["version"];
        totalNumberOfGuestsOnServer = (string)data["guests"];
        SplashScreen.canGoToStartScene = true;
    }

    void Emit(string eventName, object data)
    {
        // Nothing is queued for later; an event emitted while offline is logged and lost.
        if (!isConnectedToAmazonServers)
        {
            Debug.Log("Not connected: " + eventName + " is not sent.");
            return;
        }
        // The payload goes as one JSON string, not as an object, and the send is not awaited.
        socket.EmitAsync(eventName, JsonConvert.SerializeObject(data));
    }

    #endregion

    #region Profile and coins

    /// <summary>
    /// Sends the profile. The last argument is the guest flag of UserData (is_quest). The server's
    /// answer stores the user id and calls StartMainCamera.UserRegistrationCompleted.
    /// </summary>
    public void UpdateUser(string dpID, string fbid, int totalCoins, int is_quest)
    {
        // Numbers travel as strings. Example: countryFlagID 202 becomes "202" and 10000 coins
        // become "10000".
        Emit("updateUser", new UserData
        {
            name = name,
            email = email,
            country = string.Empty + countryFlagID,
            image = dpID,
            fbid = fbid,
            coin = string.Empty + totalCoins,
            is_quest = string.Empty + is_quest
        });
    }

    void UserUpdated(JObject data)
    {
        id = (string)data["user_id"];
        // is_blocked must arrive as a numeric string; int.Parse throws on null or other text.
        is_blocked = int.Parse((string)data["is_blocked"]);
        GarvovoPrefs.SetString("GuestID", id);
        GarvovoPrefs.SetInt("IsBlocked", is_blocked);
        // With IsLoggedIn set and GuestID stored, the next Connected sends connectSocketWithUser
        // instead of registering again.
        GarvovoPrefs.SetInt("IsLoggedIn", 1);
        StartMainCamera menu = FindMenu<StartMainCamera>();
        if (menu != null)
            menu.UserRegistrationCompleted();
    }

    public void UpdateUserNameOnServers()
    {
        Emit("updateUserNameOnServers", new NameUpdater { user_id = id, name = name });
    }

    public void UpdateCountryOnServers()
    {
        Emit("updateCountryOnServers", new CountryUpdater { user_id = id, country = string.Empty + countryFlagID });
    }

    /// <summary>A negative amount takes coins. The total is stored as TotalCoins and sent.</summary>
    public void AddCoins(int amount)
    {
        // The new total is built from the stored total, not from the totalCoins field. Example:
        // stored 10000 and amount -500 store and send "9500".
        totalCoins = GarvovoPrefs.GetInt("TotalCoins", 10000) + amount;
        GarvovoPrefs.SetInt("TotalCoins", totalCoins);
        Emit("addCoins", new CoinUpdater { user_id = id, coin = string.Empty + totalCoins });
    }

    #endregion

    #region Rooms

    public void RequestForJoinRoom(int requiredPlayers, int coin)
    {
        EmitInRoom("requestForJoinRoom", new RoomData { uID = id, required_player = string.Empty + requiredPlayers, connected_player = "1", is_open = "1", coin = string.Empty + coin });
    }

    public void SL_RequestForJoinRoom(int requiredPlayers, int coin)
    {
        // This sends the same payload as RequestForJoinRoom, under the sL_ event name.
        EmitInRoom("sL_RequestForJoinRoom", new RoomData { uID = id, required_player = string.Empty + requiredPlayers, connected_player = "1", is_open = "1", coin = string.Empty + coin });
    }

    public void RequestForCreatingPrivateRoom(int requiredPlayers)
    {
        EmitInRoom("requestForCreatingPrivateRoom", new CreatePrivateRoomData { uID = id, required_player = string.Empty + requiredPlayers, connected_player = "1", is_open = "1", is_private = "1" });
    }

    public void SL_RequestForCreatingPrivateRoom(int requiredPlayers)
    {
        EmitInRoom("sL_RequestForCreatingPrivateRoom", new CreatePrivateRoomData { uID = id, required_player = string.Empty + requiredPlayers, connected_player = "1", is_open = "1", is_private = "1" });
    }

    public void RequestForJoiningPrivateRoom()
    {
        // Sends the current roomID, so the room code must be stored in roomID before this is
        // called.
        EmitInRoom("requestForJoiningPrivateRoom", new PrivateRoomData { room_id = string.Empty + roomID, uID = id, is_private = "1" });
    }

    public void SL_RequestForJoiningPrivateRoom()
    {
        EmitInRoom("sL_RequestForJoiningPrivateRoom", new PrivateRoomData { room_id = string.Empty + roomID, uID = id, is_private = "1" });
    }

    void EmitInRoom(string eventName, object data)
    {
        // The flag is set before Emit, whether or not the request is actually sent.
        isConnectedInRoom = true;
        Emit(eventName, data);
    }

    public void LeaveRoom()
    {
        // Emit comes first because the payload reads roomID and id before they are reset below.
        Emit("leaveRoom", new LeaveRoomData { rID = string.Empty + roomID, uID = id });
        isConnectedInRoom = false;
        gameOnHold = false;
        roomID = 0;
        // Each slot gets a fresh object, so opponent data held elsewhere is not changed.
        for (int i = 0; i < opponents.Length; i++)
            opponents[i] = new JoinedRoomOpponentData();
    }

    void PrivateRoomCreated(JObject data)
    {
        roomID = int.Parse((string)data["room_id"]);
        StartMainCamera menu = FindMenu<StartMainCamera>();
        if (menu != null)
            menu.GotPrivateRoomResponse();
        SL_StartMainCamera slMenu = FindMenu<SL_StartMainCamera>();
        if (slMenu != null)
            slMenu.GotPrivateRoomResponse();
    }

    /// <summary>
    /// Every user of the room but this one becomes an opponent, in the server's order, and the
    /// menu that asked is told of each. In Ludo the user plays the colour of its seat.
    /// </summary>
    void JoinedRoom(JObject data)
    {
        JoinedRoomData room = data.ToObject<JoinedRoomData>();
        roomID = int.Parse(room.roomID);
        StartMainCamera menu = FindMenu<StartMainCamera>();
        SL_StartMainCamera slMenu = FindMenu<SL_StartMainCamera>();
        if (menu != null)
        {
            // Every board must agree, so the seats take the colours in the room's order.
            string[] seatColors = room.user.Length == 2 ? new[] { "Blue", "Green" } : new[] { "Blue", "Red", "Green", "Yellow" };
            // The user's position in the room's list picks the colour. Example: in a room of four
            // where the user comes third, index 2 gives "Green". FindIndex returns -1 if the
            // user's id is absent, and indexing with -1 throws.
            GarvovoPrefs.SetString("UserControlled", seatColors[Array.FindIndex(room.user, u => u.user_id == id)]);
            // With two players LM_TurnManager reads this set, so the colours that play are the
            // same Blue and Green handed out above.
            GarvovoPrefs.SetString("LM_TwoPlayers_ColorSet", "Blue-Green");
            // A room joined by its code sets the player count, whatever the joiner had picked.
            menu.vsComputerPlayers = room.user.Length;
            // LM_TurnManager.Start reads this count to decide which colours take part.
            GarvovoPrefs.SetInt("NumberOfLocalPlayers", room.user.Length);
        }
        // Counts only other users, so the numbers passed to the menus start at 1. Example: users
        // [A, me, C] put A in opponents[0] as number 1 and C in opponents[1] as number 2.
        int opponentNumber = 0;
        foreach (JoinedRoomUser user in room.user)
        {
            if (user.user_id == id)
                continue;
            // The avatar sprite is named from the server's image value. Example: image "3" gives
            // "Avatar 3".
            JoinedRoomOpponentData opponent = new JoinedRoomOpponentData { name = user.name, id = user.user_id, country = user.country, dp = new Sprite("Avatar " + user.image) };
            opponents[opponentNumber] = opponent;
            opponentNumber++;
            if (menu != null)
                menu.UserJoinedRoomCompleted(opponentNumber, opponent);
            if (slMenu != null)
                slMenu.SL_UserJoinedRoomCompleted(opponentNumber, opponent);
        }
    }

    void PlayerLeft(JObject data)
    {
        Debug.Log("Player " + data["user_id"] + " left the room.");
    }

    static T FindMenu<T>() where T : MonoBehaviour
    {
        // FindObjectsOfType finds only active objects. The first one found is returned, or null
        // when none is active.
        T[] found = FindObjectsOfType(typeof(T)) as T[];
        return found.Length > 0 ? found[0] : null;
    }

    #endregion

    #region Match relay

    public void TransferCurrentTurnData(int diceValue)
    {
        // The rolled value travels as the string count, together with the room and the player's
        // id.
        Emit("transferCurrentTurnData", new UserTurnData { room_id = string.Empty + roomID, player_id = id, count = string.Empty + diceValue });
    }

    public void TransferPieceMoveData(string pieceID, int count)
    {
        Emit("transferPieceMoveData", new UserMovedPieceData { room_id = string.Empty + roomID, player_id = id, piece_id = pieceID, count = string.Empty + count });
    }

    public void TransferChatData(string messageID)
    {
        Emit("transferChatData", new ChatDataToTransfer { room_id = string.Empty + roomID, from_player_id = id, message_id = messageID });
    }

    void ChatReceived(JObject data)
    {
        ChatManager chat = FindMenu<ChatManager>();
        if (chat != null)
            chat.ReceivedMessage((string)data["from_player_id"], (string)data["message_id"]);
    }

    #endregion

    #region Store and sharing

    public void NativeSharing(string text)
    {
        NPBinding.Sharing.ShareText(text);
    }

    public void InitializeIAP()
    {
        // These ids must keep the "coins.N" form, because BuyProduct reads the coin amount from
        // the text after the prefix.
        NPBinding.Billing.RequestForBillingProducts(new[] { "coins.1000", "coins.5000", "coins.10000", "coins.50000" });
    }

    /// <summary>"coins.N" adds N coins once the store says it is paid.</summary>
    public void BuyProduct(string productID)
    {
        NPBinding.Billing.BuyProduct(productID, (string product, bool paid) =>
        {
            if (!paid)
            {
                Debug.Log("Purchase of " + product + " was not completed.");
                return;
            }
            // Example: "coins.5000" becomes "5000", then AddCoins(5000). An id without a number
            // after the prefix makes int.Parse throw.
            AddCoins(int.Parse(product.Replace("coins.", string.Empty)));
            StartMainCamera menu = FindMenu<StartMainCamera>();
            if (menu != null)
                menu.UpdateCoinsEveryWhere();
            SL_StartMainCamera slMenu = FindMenu<SL_StartMainCamera>();
            if (slMenu != null)
                slMenu.UpdateCoinsEveryWhere();
        });
    }

    #endregion

    /// <summary>Logs each turn counter decrease with the object that made it.</summary>
    public static void DebugDecrease(GameObject from, int amount)
    {
        // from must not be null, because its name is read for the message.
        Debug.Log(from.name + " gives the same colour another turn (turn count -" + amount + ").");
    }
}
