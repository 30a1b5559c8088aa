namespace GarnoVik.Engine.Events;

/// <summary>The game's event hub.</summary>
public sealed class GameEvents;
