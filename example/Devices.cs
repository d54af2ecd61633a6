/*
 * Runs several copies of the game side by side against one shared GameServer. Each Device loads
 * this assembly again into a fresh AssemblyLoadContext and drives the Runtime type found there
 * through reflection. Devices creates the copies, steps the server and then every device at 30
 * frames a second, and routes each command line to one device, to all of them, or to the clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using PhotonServer;

// one copy of the game: its own load context, statics, PlayerPrefs and folder
public class Device
{
    class Context : AssemblyLoadContext
    {
        readonly string dir;
        public Context(string dir) { this.dir = dir; }

        // the game and its stand-ins are loaded again; the server and the framework are shared
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(dir, name.Name + ".dll");
            // Returning null defers to the default context, so the server and framework types stay
            // the caller's own; a second PhotonServer copy would make the GameServer passed to
            // Runtime an unrelated type, and no constructor would match.
            if (name.Name == "PhotonServer" || name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || !File.Exists(path)) return null;
            return LoadFromAssemblyPath(path);
        }
    }

    readonly object runtime;
    readonly MethodInfo frame, command;
    public readonly string Name;

    public Device(GameServer server, string name, string folder, string model)
    {
        Name = name;
        string dir = Path.GetDirectoryName(typeof(Device).Assembly.Location);
        Assembly own = new Context(dir).LoadFromAssemblyPath(typeof(Device).Assembly.Location);
        Type type = own.GetType("Runtime");
        runtime = Activator.CreateInstance(type, server, Path.GetFullPath(folder), model);
        // Reflection is needed because this Runtime is a different type from any Runtime the
        // caller could name.
        frame = type.GetMethod("Frame");
        command = type.GetMethod("Command");
    }

    public void Frame() { frame.Invoke(runtime, null); }

    public string Do(string line) { return (string)command.Invoke(runtime, new object[] { line }); }
}

// the devices of one run, on one server, stepped together
public class Devices
{
    public const int FrameRate = 30;
    public readonly GameServer Server = new GameServer();
    public readonly List<Device> List = new List<Device>();
    readonly string folder;

    public Devices(int count, string folder)
    {
        this.folder = folder;
        for (int i = 1; i <= count; i++) Start(i);
    }

    public Device this[int i] { get { return List[i - 1]; } }

    // starts device i again from its folder, as a player restarting the game
    public Device Start(int i, string model = null)
    {
        Device d = new Device(Server, "p" + i, Path.Combine(folder, "p" + i), model ?? "Phone-p" + i);
        // A restart replaces the old device in its 1-based slot and reuses its folder, so what it
        // saved comes back.
        if (i <= List.Count) List[i - 1] = d;
        else List.Add(d);
        d.Frame();
        return d;
    }

    public void Run(double seconds)
    {
        // Seconds are rounded to whole frames, so run 0.1 gives 3 frames and run 181 gives 5430.
        int frames = (int)Math.Round(seconds * FrameRate);
        for (int f = 0; f < frames; f++)
        {
            Server.Advance(1.0 / FrameRate);
            foreach (Device d in List) d.Frame();
        }
    }

    // a command line: "p1 ..." or "all ...", or "run SECONDS"
    public string Do(string line)
    {
        string[] parts = line.Trim().Split(' ', 2);
        if (parts[0] == "") return "";
        // A run may follow a device name, as in p1 run 2, and it still steps every device; run
        // alone has one part and ends as an unknown command.
        if (parts.Length > 1 && (parts[0] == "run" || parts[1].StartsWith("run ")))
        {
            string seconds = parts[0] == "run" ? parts[1] : parts[1].Substring(4);
            // Invariant culture keeps the decimal point a dot on any machine locale.
            Run(double.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture));
            return "";
        }
        IEnumerable<Device> targets = parts[0] == "all" ? List : List.Where(d => d.Name == parts[0]);
        if (!targets.Any() || parts.Length < 2) return "unknown command: " + line + "\n";
        return string.Concat(targets.Select(d => d.Do(parts[1])));
    }
}
