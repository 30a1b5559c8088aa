namespace GarnoVik.Game.World;

/// <summary>The gameplay state of the running mission.</summary>
public interface IMissionGameplay;
