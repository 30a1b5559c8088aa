using System;
using System.Collections.Generic;
using Silk.NET.Vulkan;
using Silk.NET.Vulkan.Extensions.KHR;
using GarnoVik.Rendering.Vulkan;
using GarnoVik.Rendering;

namespace GarnoVik.Android;

/// <summary>
/// A Vulkan surface provider for Android using the unlocked native window handle (ANativeWindow).
/// </summary>
public sealed class AndroidVulkanSurfaceProvider : IVulkanSurfaceProvider
{
    private readonly nint _nativeWindow;

    public AndroidVulkanSurfaceProvider(nint nativeWindow)
    {
        _nativeWindow = nativeWindow;
    }

    /// <summary>
    /// Both extensions must be enabled on the instance, or CreateSurface below throws.
    /// </summary>
    public IReadOnlyList<string> GetRequiredInstanceExtensions()
    {
        return
        [
            KhrSurface.ExtensionName,
            KhrAndroidSurface.ExtensionName
        ];
    }

    public unsafe SurfaceKHR CreateSurface(Silk.NET.Vulkan.Vk vk, Instance instance, KhrSurface khrSurface)
    {
        // Android surface creation through the instance extension
        if (!vk.TryGetInstanceExtension<KhrAndroidSurface>(instance, out var surfaceExt))
        {
            throw new GraphicsDeviceException("VK_KHR_android_surface is not available on this Vulkan instance.");
        }

        var createInfo = new AndroidSurfaceCreateInfoKHR
        {
            SType = StructureType.AndroidSurfaceCreateInfoKhr,
            Window = (nint*)_nativeWindow
        };

        SurfaceKHR surface = default;
        var result = surfaceExt.CreateAndroidSurface(instance, ref createInfo, null, ref surface);
        // Any result other than Success throws, so the caller never receives an empty surface
        // handle.
        if (result != Silk.NET.Vulkan.Result.Success)
        {
            throw new GraphicsDeviceException($"vkCreateAndroidSurfaceKHR failed: {result}");
        }

        return surface;
    }
}
