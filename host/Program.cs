// The start: does the engine's part for this game. It builds the scenes and prefabs in code,
// runs the frame loop and takes typed commands on standard input (the touch screen); "show"
// prints the active tree (the renderer). Logs go to standard error.
//   dotnet run --project host -- [--data DIR] [KEY=VALUE ...]
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The arguments are read in two passes. The first finds the data directory so it can be set
    /// and created before anything else runs. The second stores every KEY=VALUE pair in
    /// PlayerPrefs.
    /// </summary>
    static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        for (int i = 0; i < args.Length; i++)
        {
            // If "--data" is the last argument, with no value after it, the default "data" folder
            // under the working directory is kept.
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[++i];
            }
        }
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        for (int i = 0; i < args.Length; i++)
        {
            int eq = args[i].IndexOf('=');
            // This skips the value that follows "--data", so a path such as "a=b" is not stored as
            // a pair. Otherwise, "name=Ann" stores key "name" with value "Ann", and "a=b=c" stores
            // key "a" with value "b=c"; eq > 0 rejects an argument that starts with '='.
            if (args[i] == "--data") i++;
            else if (eq > 0) PlayerPrefs.SetString(args[i].Substring(0, eq), args[i].Substring(eq + 1));
        }
        // Both registries are filled before StartScene, so the "Login" builder is already known
        // when the first scene is started.
        Scenes.Register();
        Prefabs.Register();
        Engine.StartScene("Login");

        BlockingCollection<string> commands = new BlockingCollection<string>();
        // ReadLine blocks, so reading runs on a background thread that feeds the queue, and the
        // frame loop only polls with TryTake. At end of input a "quit" command is queued so the
        // loop stops. Marking the thread as background keeps it from holding the process open.
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        DateTime busyUntil = DateTime.MinValue;
        while (!Engine.quitRequested)
        {
            Engine.Step();
            string command;
            // After "wait N", commands stay queued until busyUntil while Engine.Step keeps
            // running. For example, "wait 2" holds the next command for two seconds of frames.
            if (DateTime.Now >= busyUntil && commands.TryTake(out command))
            {
                busyUntil = Run(command.Trim());
            }
            Thread.Sleep(10);
        }
        Console.Out.Flush();
        return 0;
    }

    /// <summary>Runs one typed command; answers until when the next one waits.</summary>
    static DateTime Run(string command)
    {
        // The split makes at most three parts, so the last one keeps its inner spaces. For
        // example, "type input hello world" gives a = "input" and b = "hello world".
        string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return DateTime.MinValue;
        string verb = parts[0];
        string a = parts.Length > 1 ? parts[1] : null;
        string b = parts.Length > 2 ? parts[2] : null;
        bool ok = true;
        switch (verb)
        {
            case "show":
                Console.Out.Write(Engine.Show() + "\n");
                Console.Out.Flush();
                break;
            case "click":
                ok = a != null && Engine.Click(a, b);
                break;
            case "type":
                ok = a != null && Engine.Type(a, b ?? "");
                break;
            case "slide":
                // Only b is checked, because b can be present only when a is.
                ok = b != null && Engine.Slide(a, float.Parse(b, CultureInfo.InvariantCulture));
                break;
            case "hover":
                ok = a != null && Engine.Pointer("enter", a);
                break;
            case "down":
                ok = a != null && Engine.Pointer("down", a);
                break;
            case "up":
                ok = a != null && Engine.Pointer("up", a);
                break;
            case "key":
                if (a == "Escape") Engine.KeyDown(KeyCode.Escape);
                else ok = false;
                break;
            case "wait":
                // Wait defaults to one second and returns early, so it never prints a "cannot"
                // line.
                return DateTime.Now.AddSeconds(double.Parse(a ?? "1", CultureInfo.InvariantCulture));
            case "quit":
                Engine.quitRequested = true;
                break;
            default:
                ok = false;
                break;
        }
        if (!ok)
        {
            Console.Out.WriteLine("cannot: " + command);
            Console.Out.Flush();
        }
        return DateTime.MinValue;
    }
}
