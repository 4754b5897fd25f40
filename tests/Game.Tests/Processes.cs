using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>Runs a built program of this repository (the host or the server stand-in) as a user would.</summary>
abstract class Runner : IDisposable
{
    protected Process process;
    protected BlockingCollection<string> lines = new BlockingCollection<string>();
    public StringBuilder output = new StringBuilder();
    public StringBuilder log = new StringBuilder();

    public static string Root
    {
        get
        {
            // Walks up from the test binaries until a folder holds README.md, taken as the
            // repository root.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    protected void Start(string project, string dll, string args)
    {
        // The programs' build configuration follows the test run's own, read from its output path.
        string config = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(Root, project, "bin", config, "net10.0", dll) + " " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        process = Process.Start(info);
        // Each line is appended under the output lock, because Saw reads the builder from another
        // thread, and is also queued for Show.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (output) output.AppendLine(e.Data); lines.Add(e.Data); } };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public void Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    /// <summary>Whether the text came on standard output (or, with log, standard error) within the time.</summary>
    public bool Saw(string text, int seconds = 10, bool inLog = false)
    {
        StringBuilder seen = inLog ? log : output;
        // Polls every 100 ms until the deadline; text printed at any time since start counts,
        // because the builder is never cleared.
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
        {
            lock (seen)
            {
                if (seen.ToString().Contains(text)) return true;
            }
        }
        return false;
    }

    public bool Exited(int seconds)
    {
        return process.WaitForExit(seconds * 1000);
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree.
        if (!process.HasExited) process.Kill(true);
    }
}

class Server : Runner
{
    public int Port;

    public Server(string settings = "")
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        Port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Start("stubs/Server", "Server.dll", "--port " + Port + " " + settings);
        // Startup is allowed 30 seconds, three times the default wait.
        Assert.True(Saw("server on", 30), "the server stand-in did not start");
    }
}

class Host : Runner
{
    public string Data;

    public Host(Server server, string data = null, string prefs = "")
    {
        // Without data a fresh temp folder is used; passing an earlier Data lets a restarted host
        // find what it stored.
        Data = data ?? Directory.CreateTempSubdirectory("host").FullName;
        string address = "127.0.0.1:" + server.Port;
        Start("host", "Host.dll", "--data " + Data + " ip=" + address + " feedback=" + address + " " + prefs);
    }

    /// <summary>Types the openid and presses the test login; waits for the main scene.</summary>
    public static Host LoggedIn(Server server, string openid, string data = null, string prefs = "")
    {
        Host host = new Host(server, data, prefs);
        // Types the openid into the input field, then waits up to 20 seconds for the create-room
        // button.
        host.Send("type input " + openid);
        host.Send("click TestLogin");
        host.WaitFor("OnClickCreateRoomButton");
        return host;
    }

    public string Show()
    {
        Send("show");
        StringBuilder tree = new StringBuilder();
        string line;
        while (lines.TryTake(out line, 20000) && line != "") tree.AppendLine(line);
        return tree.ToString();
    }

    /// <summary>The screen once it shows the text (or, with gone, no longer shows it); fails with the last screen after the timeout.</summary>
    public string WaitFor(string text, int seconds = 20, bool gone = false)
    {
        string screen = "";
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
        {
            screen = Show();
            // Returns once the text's presence differs from gone: present when waiting to see it,
            // absent when waiting for it to go.
            if (screen.Contains(text) != gone) return screen;
        }
        // Assert.Fail throws, so the following return is not reached.
        Assert.Fail((gone ? "still showed " : "never showed ") + text + ":\n" + screen);
        return screen;
    }
}
