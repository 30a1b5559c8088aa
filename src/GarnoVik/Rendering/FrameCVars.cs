using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering;

/// <summary>Frame CVars.</summary>
public static class FrameCVars
{
    /// <summary>Frames rendered before a mission starts.</summary>
    public static readonly CVar<int> MissionWarmUp = new("r_missionWarmUp", 0);

    /// <summary>Whether the scene is drawn offscreen before it is presented.</summary>
    public static readonly CVar<bool> OffscreenScene = new("r_offscreenScene", true);
}
