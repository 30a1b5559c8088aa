/*
 * Creates a Vulkan surface for Android from the native window handle given to the primary
 * constructor. GetRequiredInstanceExtensions lists the extensions the instance needs;
 * CreateSurface then gets the Android surface extension from that instance and wraps the handle.
 * It throws GraphicsDeviceException if the extension is missing or surface creation fails.
 */
using System;
using System.Collections.Generic;
using Silk.NET.Vulkan;
using Silk.NET.Vulkan.Extensions.KHR;
using GarnoVik.Rendering;
using GarnoVik.Rendering.Vulkan;

namespace GarnoVik.Android;

/// <summary>
/// Android <see cref="IVulkanSurfaceProvider" />: drives <c>VK_KHR_android_surface</c>
/// to wrap the WSI <c>ANativeWindow *</c> handle supplied by the Activity.
/// </summary>
public sealed class AndroidVulkanSurfaceProvider(IntPtr nativeWindow) : IVulkanSurfaceProvider
{
    public IReadOnlyList<string> GetRequiredInstanceExtensions() =>
        ["VK_KHR_surface", "VK_KHR_android_surface"];

    public unsafe SurfaceKHR CreateSurface(Vk vk, Instance instance, KhrSurface khrSurface)
    {
        if (!vk.TryGetInstanceExtension<KhrAndroidSurface>(instance, out var androidExt))
        {
            throw new GraphicsDeviceException(
                "VK_KHR_android_surface is not available on this Vulkan instance.");
        }

        var info = new AndroidSurfaceCreateInfoKHR
        {
            SType = StructureType.AndroidSurfaceCreateInfoKhr,
            Window = (nint*)nativeWindow,
        };

        var result = androidExt.CreateAndroidSurface(instance, &info, null, out var surface);
        // Any result other than Success throws, and the message names that result.
        if (result != Result.Success)
            throw new GraphicsDeviceException($"vkCreateAndroidSurfaceKHR failed: {result}");

        return surface;
    }
}
