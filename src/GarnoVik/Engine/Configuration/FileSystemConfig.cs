using GarnoVik.Engine.Vfs;

namespace GarnoVik.Engine.Configuration;

/// <summary>The VFS devices to register: a name and a local folder for each.</summary>
public sealed record FileSystemConfig(IReadOnlyList<(string Name, string Folder)> Devices)
{
    /// <summary>
    /// Reads <paramref name="path"/>, one <c>NAME = folder</c> a line with folders relative to the
    /// file's own folder, or returns <paramref name="fallback"/> when there is no such file.
    /// </summary>
    public static FileSystemConfig LoadOrDefault(string path, FileSystemConfig fallback)
    {
        if (!File.Exists(path)) return fallback;
        var root = Path.GetDirectoryName(Path.GetFullPath(path))!;
        var devices = new List<(string, string)>();
        foreach (var line in File.ReadLines(path))
        {
            var parts = line.Split('=', 2, StringSplitOptions.TrimEntries);
            if (parts.Length == 2 && parts[0].Length > 0) devices.Add((parts[0], Path.Combine(root, parts[1])));
        }

        return new FileSystemConfig(devices);
    }

    /// <summary>The same devices with their folders taken relative to <paramref name="root"/>.</summary>
    public FileSystemConfig RootedAt(string root) => new(Devices.Select(d => (d.Name, Path.Combine(root, d.Folder))).ToList());

    public void ApplyTo(VirtualFileSystem vfs)
    {
        foreach (var (name, folder) in Devices) vfs.RegisterDevice(new LocalFileDevice(folder, name));
    }
}
