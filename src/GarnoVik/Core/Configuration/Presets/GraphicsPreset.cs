namespace GarnoVik.Core.Configuration.Presets;

/// <summary>A named set of graphics CVar values.</summary>
public enum GraphicsPreset
{
    HighQuality
}
