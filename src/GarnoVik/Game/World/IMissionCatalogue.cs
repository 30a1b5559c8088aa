namespace GarnoVik.Game.World;

/// <summary>The missions a title offers.</summary>
public interface IMissionCatalogue<TMission>;
