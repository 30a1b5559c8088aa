namespace GarnoVik.Rendering;

/// <summary>How scene lighting is computed.</summary>
public enum LightingModel
{
    AutoDetect
}
