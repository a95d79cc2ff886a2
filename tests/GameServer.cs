/*
 * Runs a Node server script as a child process for the online tests. It picks a free loopback port
 * and walks up from the test binary folder to find stubs/server/server.js. It passes the port,
 * version and blocked users in environment variables. It then waits up to about five seconds (100
 * tries of 50 ms) for the script's start line. Both output streams collect into one buffer, which
 * tests read through Output to check what the server logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>Starts the game server stand-in (stubs/server) on a free loopback port.</summary>
public sealed class GameServer : IDisposable
{
    readonly Process node;
    readonly StringBuilder output = new StringBuilder();
    public readonly int Port;

    public GameServer(string version = "1.0", string blockedUsers = "")
    {
        // Binding port 0 makes the OS choose a free port, which is read back and released for the
        // server to bind.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        string dir = AppContext.BaseDirectory;
        // Climbs one parent folder at a time; at the root GetDirectoryName gives null and
        // Path.Combine then throws.
        while (!File.Exists(Path.Combine(dir, "stubs", "server", "server.js")))
            dir = Path.GetDirectoryName(dir);
        ProcessStartInfo start = new ProcessStartInfo("node", "server.js")
        {
            WorkingDirectory = Path.Combine(dir, "stubs", "server"),
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["GAME_SERVER_PORT"] = Port.ToString();
        start.Environment["SERVER_VERSION"] = version;
        start.Environment["BLOCKED_USERS"] = blockedUsers;
        node = Process.Start(start);
        // These handlers run on other threads, so the buffer is locked here and in Output.
        node.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        node.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        node.BeginOutputReadLine();
        node.BeginErrorReadLine();
        for (int i = 0; i < 100 && !Output.Contains("game server stand-in on"); i++)
            Thread.Sleep(50);
        if (!Output.Contains("game server stand-in on"))
            throw new InvalidOperationException("The server stand-in did not start: " + Output);
    }

    public string Url { get { return "http://127.0.0.1:" + Port; } }

    public string Output { get { lock (output) return output.ToString(); } }

    public void Dispose()
    {
        if (!node.HasExited)
            node.Kill();
        // Waiting after Kill means the process has exited by the time Dispose returns.
        node.WaitForExit();
    }
}
