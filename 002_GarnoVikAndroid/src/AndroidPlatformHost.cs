using System;
using GarnoVik.Platform;
using GarnoVik.Platform.Desktop;

namespace GarnoVik.Android;

/// <summary>
/// Android platform host that wraps an <see cref="AndroidGameWindow"/>.
/// </summary>
public sealed class AndroidPlatformHost : IPlatformHost
{
    private readonly AndroidGameWindow _window;

    public AndroidPlatformHost(AndroidGameWindow window)
    {
        ArgumentNullException.ThrowIfNull(window);
        _window = window;
    }

    public string Name => "Android";

    /// <summary>
    /// Always returns the single window created by the host, whatever settings are requested.
    /// </summary>
    public IGameWindow CreateWindow(in WindowSettings settings) => _window;

    /// <summary>
    /// Frame pacing reuses the desktop pacer.
    /// </summary>
    public IFramePacer CreateFramePacer() => new DesktopFramePacer();
}
