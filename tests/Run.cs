/*
 * Runs the script lines of one test against its own Devices; Do concatenates the replies in order,
 * and Show builds a "pN show" line.
 */
using System;
using System.IO;
using System.Linq;

// devices of one test, on their own server, in a temporary folder
public sealed class Run : IDisposable
{
    /// <summary>
    /// A dashless GUID gives each Run its own temporary folder.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "drawgame-" + Guid.NewGuid().ToString("N"));
    public readonly Devices Devices;

    public Run(int count) { Devices = new Devices(count, Folder); }

    public string Do(params string[] lines) { return string.Concat(lines.Select(Devices.Do)); }

    public string Show(int device, params string[] objects) { return Devices.Do("p" + device + " show " + string.Join(" ", objects)); }

    public void Dispose()
    {
        // IOException is swallowed, so a leftover file never fails the test.
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
