using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

// Plays the game as a player does: the built start program as a child process with a fresh data folder (and, when
// asked, the server stand-in on a free port), the commands written to its input, the transcript read back.
public sealed class GameRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
    Process server;

    public GameRun(bool withServer = false)
    {
        Directory.CreateDirectory(DataDir);
        Env["GAME_DATA_DIR"] = DataDir;
        Env["GAME_LANGUAGE"] = "Chinese";
        if (!withServer) return;
        int port = FreePort();
        server = Launch("GameServer.dll", new Dictionary<string, string> { ["GAME_SERVER_PORT"] = port.ToString() });
        server.StandardOutput.ReadLine();
        Env["DK_SERVER_URL"] = "http://127.0.0.1:" + port + "/";
    }

    public string Errors { get; private set; }

    // Runs one session of the game with these commands (quit is added) and returns what it printed.
    public string Play(params string[] commands)
    {
        Process p = Launch("Start.dll", Env);
        foreach (string c in commands.Concat(new[] { "quit" })) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        var err = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Errors = err.Result;
        return output;
    }

    // The output of the n-th command that starts with prefix (0-based, negative from the end).
    public static string Part(string transcript, string prefix, int n = -1)
    {
        string[] parts = transcript.Split("> ").Where(s => s.StartsWith(prefix)).ToArray();
        return parts[n < 0 ? parts.Length + n : n];
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // A loopback server answering every request with reply(): the error replies the server stand-in never gives.
    public static HttpListener Answer(Func<string> reply, out string url)
    {
        url = "http://127.0.0.1:" + FreePort() + "/";
        var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        System.Threading.Tasks.Task.Run(() =>
        {
            while (http.IsListening)
                try { HttpListenerContext c = http.GetContext(); c.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(reply())); c.Response.Close(); }
                catch (Exception) { }
        });
        return http;
    }

    static Process Launch(string dll, Dictionary<string, string> env)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, dll))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory, UseShellExecute = false
        };
        foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
        return Process.Start(psi);
    }

    public void Dispose()
    {
        if (server != null && !server.HasExited) server.Kill();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
