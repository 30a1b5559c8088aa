// Stand-in for the engine's graphics device: it draws nothing and only logs how it was set up.
using GarnoVik.Core.Diagnostics;
using GarnoVik.Rendering.Rhi;

namespace GarnoVik.Rendering.Pipeline;

/// <summary>Stand-in for the graphics device over an RHI device.</summary>
public sealed class GraphicsDevice : IDisposable
{
    public GraphicsDevice(IRhiDevice rhiDevice, ref DisplayMode displayMode, bool screenshots, LogRouter logger)
    {
        logger.Information(
            "GraphicsDevice",
            $"Stand-in on {rhiDevice.AdapterName}: {displayMode.Width}x{displayMode.Height}, {displayMode.BitsPerPixel} bits, {displayMode.RefreshRate} Hz, screenshots {(screenshots ? "on" : "off")}");
    }

    public void Dispose()
    {
    }
}
