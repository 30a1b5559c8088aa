namespace GarnoVik.Game.World;

/// <summary>The running mission's objectives.</summary>
public sealed class MissionObjectiveRuntime;
