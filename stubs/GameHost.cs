// Stand-in for the engine's game host, which runs a title and is far larger than this program.
// It keeps the host's contract: it logs what it was handed, pumps the window each frame, logs the
// input and resizes that arrive, paces at the frame limit CVar and returns 0 once the window closes.
using GarnoVik.Audio.OpenAL;
using GarnoVik.Core.Configuration;
using GarnoVik.Core.Diagnostics;
using GarnoVik.Core.Threading;
using GarnoVik.Core.Titles;
using GarnoVik.Engine.Titles;
using GarnoVik.Engine.Vfs;
using GarnoVik.Host.Configuration;
using GarnoVik.Host.Infrastructure;
using GarnoVik.Platform;
using GarnoVik.Rendering;
using GarnoVik.Rendering.Pipeline;

#pragma warning disable CS9113 // The stand-in reads only what it logs or drives.

namespace GarnoVik.Host;

/// <summary>Stand-in for the host that runs a title's game loop on a window.</summary>
public sealed class GameHost(
    IPlatformHost platform,
    IGameWindow window,
    GraphicsDevice device,
    OpenAlAudioDeviceFactory audio,
    ThreadPoolWorkScheduler scheduler,
    AlwaysReadyLoadGate loadGate,
    IGameTitleRuntime titleRuntime,
    GameTitle title,
    VirtualFileSystem vfs,
    HostOptions options,
    string userDir,
    LogRouter logger) : IDisposable
{
    private const string Category = "GameHost";

    /// <summary>Runs the loop until the window is closed; returns the exit code.</summary>
    public int Run()
    {
        logger.Information(
            Category,
            $"Stand-in starting {title.Name} on {platform.Name}: renderer {options.Renderer}, preset {options.FirstRunPreset}, user folder '{userDir}', CVars: {string.Join(", ", CVarRegistry.All)}");
        var pacer = platform.CreateFramePacer();
        window.Resized += OnResized;
        try
        {
            while (true)
            {
                // Read before pumping, so the events queued before the close are still applied.
                var closing = window.IsClosing;
                window.PumpEvents();
                foreach (var (phase, id, x, y) in window.Input.Touch.Changes)
                    logger.Information(Category, $"Touch {phase}: pointer {id} at ({x}, {y})");
                foreach (var (key, down) in window.Input.Keyboard.Changes)
                    logger.Information(Category, $"Key {key} {(down ? "down" : "up")}");
                if (closing) return 0;
                pacer.WaitForNextFrame(ReconstructionCVars.FrameLimit.Value);
            }
        }
        finally
        {
            window.Resized -= OnResized;
        }
    }

    private void OnResized(object? sender, WindowResizedEventArgs e) =>
        logger.Information(Category, $"Window resized to {e.Width}x{e.Height}");

    public void Dispose()
    {
    }
}
