namespace GarnoVik.Game.Player;

/// <summary>A player's saved profile.</summary>
public sealed class PlayerProfile;
