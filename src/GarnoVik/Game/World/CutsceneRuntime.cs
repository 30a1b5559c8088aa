namespace GarnoVik.Game.World;

/// <summary>Plays the mission's cutscenes.</summary>
public sealed class CutsceneRuntime;
