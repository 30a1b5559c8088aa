/*
 * Maps each graphics preset to an action that sets its CVar values; Apply looks the preset up and
 * runs that action.
 */
using GarnoVik.Rendering;

namespace GarnoVik.Core.Configuration.Presets;

/// <summary>Applies the CVar values of a <see cref="GraphicsPreset"/>.</summary>
public sealed class GraphicsPresetRegistry
{
    public static GraphicsPresetRegistry Default { get; } = new();

    private readonly Dictionary<GraphicsPreset, Action> _presets = new()
    {
        [GraphicsPreset.HighQuality] = () => ReconstructionCVars.FrameLimit.Value = 60,
    };

    /// <summary>
    /// A preset with no entry in the dictionary throws KeyNotFoundException.
    /// </summary>
    public void Apply(GraphicsPreset preset) => _presets[preset]();
}
