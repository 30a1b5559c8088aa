namespace GarnoVik.Game.World;

/// <summary>One mission of a title.</summary>
public sealed class MissionDescriptor;
