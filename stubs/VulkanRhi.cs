// Stand-in for the engine's Vulkan renderer and GPU: no Vulkan surface can be made for an
// ANativeWindow here, so it only logs what it was asked for.
using GarnoVik.Core.Diagnostics;
using GarnoVik.Rendering.Rhi;

namespace GarnoVik.Rendering.Vulkan.Rhi;

/// <summary>Stand-in for the Vulkan render hardware interface; it is its own device.</summary>
public sealed class VulkanRhi : IRhiDevice, IDisposable
{
    private VulkanRhi()
    {
    }

    public IRhiDevice Device => this;

    public string AdapterName => "stand-in adapter (no GPU)";

    public static VulkanRhi CreateForSurface(
        IVulkanSurfaceProvider surfaceProvider,
        int width,
        int height,
        bool vsync,
        LogRouter logger,
        bool validation,
        string? preferredAdapter)
    {
        logger.Information(
            "VulkanRhi",
            $"Stand-in: instance extensions {string.Join(", ", surfaceProvider.GetRequiredInstanceExtensions())}, {width}x{height}, vsync {vsync}, validation {validation}; no surface created");
        return new VulkanRhi();
    }

    public void Dispose()
    {
    }
}
