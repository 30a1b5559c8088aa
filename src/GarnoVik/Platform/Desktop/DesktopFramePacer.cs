using System.Diagnostics;

namespace GarnoVik.Platform.Desktop;

/// <summary>Paces frames by sleeping out what is left of each frame's time.</summary>
public sealed class DesktopFramePacer : IFramePacer
{
    private readonly Stopwatch _frameClock = Stopwatch.StartNew();

    public void WaitForNextFrame(int targetFps)
    {
        if (targetFps > 0)
        {
            var remaining = TimeSpan.FromSeconds(1.0 / targetFps) - _frameClock.Elapsed;
            if (remaining > TimeSpan.Zero) Thread.Sleep(remaining);
        }

        _frameClock.Restart();
    }
}
