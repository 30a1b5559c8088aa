/*
 * Holds the HUD CVar, registered as hud_remastered and on by default.
 */
using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering;

/// <summary>HUD CVars.</summary>
public static class HudCVars
{
    public static readonly CVar<bool> RemasteredHud = new("hud_remastered", true);
}
