/*
 * Adds the game's mission warm-up and HUD CVars to the process-wide registry so they can be found
 * by name.
 */
using GarnoVik.Core.Configuration;
using GarnoVik.Rendering;

namespace GarnoVik.Game.Generated;

/// <summary>Registers the game CVars by name.</summary>
public static class CVarRegistrations
{
    public static void RegisterAll()
    {
        CVarRegistry.Register(FrameCVars.MissionWarmUp);
        CVarRegistry.Register(HudCVars.RemasteredHud);
    }
}
