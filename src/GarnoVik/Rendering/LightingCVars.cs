using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering;

/// <summary>Lighting CVars.</summary>
public static class LightingCVars
{
    /// <summary>Whether the deferred pipeline is used; false selects the forward pipeline.</summary>
    public static readonly CVar<bool> Deferred = new("r_deferred", true);

    public static readonly CVar<LightingModel> Lighting = new("r_lighting", LightingModel.AutoDetect);
}
