using GarnoVik.Game.World;

namespace GarnoVik.Host.Services;

/// <summary>Per-frame effects sampled from mission state.</summary>
internal interface IWorldEffectsHost
{
    IMissionGameplay Gameplay { get; }
    /// <summary>
    /// Resets title impacts, taking a mist duration in frames.
    /// </summary>
    void ResetTitleImpacts(int mistFrames);
}
