/*
 * Adds the rendering CVars to the process-wide registry, which lists them in name order whatever
 * the order here.
 */
using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering.Generated;

/// <summary>Registers the rendering CVars by name.</summary>
public static class CVarRegistrations
{
    /// <summary>
    /// Calling it again still leaves one entry per name.
    /// </summary>
    public static void RegisterAll()
    {
        CVarRegistry.Register(FrameCVars.OffscreenScene);
        CVarRegistry.Register(LightingCVars.Deferred);
        CVarRegistry.Register(LightingCVars.Lighting);
        CVarRegistry.Register(DisplayCVars.Renderer);
        CVarRegistry.Register(ReconstructionCVars.FrameLimit);
    }
}
