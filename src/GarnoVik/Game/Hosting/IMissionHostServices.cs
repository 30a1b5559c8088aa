namespace GarnoVik.Game.Hosting;

/// <summary>The services a hosted mission runs against.</summary>
public interface IMissionHostServices;
