using System;
using System.IO;

// starts N devices at the menu and reads their commands, one a line
public static class Program
{
    public static void Main(string[] args)
    {
        int count = args.Length > 0 ? int.Parse(args[0]) : 1;
        Devices devices = new Devices(count, Path.Combine(Directory.GetCurrentDirectory(), "devices"));
        Console.WriteLine(count + " device(s) at the menu; commands: p1..p" + count + " or all, then call, type, key, aim, press, release, show; run SECONDS");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(devices.Do(line));
        }
    }
}
