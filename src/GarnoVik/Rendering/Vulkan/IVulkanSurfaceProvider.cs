using Silk.NET.Vulkan;
using Silk.NET.Vulkan.Extensions.KHR;

namespace GarnoVik.Rendering.Vulkan;

/// <summary>Creates the Vulkan surface for a platform's native window.</summary>
public interface IVulkanSurfaceProvider
{
    /// <summary>Instance extensions that must be enabled before <see cref="CreateSurface"/> is called.</summary>
    IReadOnlyList<string> GetRequiredInstanceExtensions();

    SurfaceKHR CreateSurface(Vk vk, Instance instance, KhrSurface khrSurface);
}
