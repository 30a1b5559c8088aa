using GarnoVik.Core.Diagnostics;

namespace GarnoVik.Engine.Vfs;

/// <summary>The engine's file system: named devices, each backed by a local folder.</summary>
public sealed class VirtualFileSystem(LogRouter logger)
{
    private readonly Dictionary<string, LocalFileDevice> _devices = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The registered devices by name.</summary>
    public IReadOnlyDictionary<string, LocalFileDevice> Devices => _devices;

    /// <summary>Registers <paramref name="device"/>; a later device of the same name replaces the earlier one.</summary>
    public void RegisterDevice(LocalFileDevice device)
    {
        _devices[device.Name] = device;
        logger.Information("Vfs", $"Registered device {device.Name} -> '{device.Root}'");
    }
}
