using System;
using GarnoVik.Platform;
using GarnoVik.Platform.Desktop;

namespace GarnoVik.Android;

/// <summary>
/// Android platform host. It returns the single window instance it was constructed
/// with. The frame pacer is the shared <see cref="DesktopFramePacer"/>.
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
    /// The settings are ignored, and every call returns the same window instance.
    /// </summary>
    public IGameWindow CreateWindow(in WindowSettings settings) => _window;

    /// <summary>
    /// Each call creates a new pacer, and none are shared between callers.
    /// </summary>
    public IFramePacer CreateFramePacer() => new DesktopFramePacer();
}
