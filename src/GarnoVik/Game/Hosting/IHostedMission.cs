namespace GarnoVik.Game.Hosting;

/// <summary>A mission as the host runs it.</summary>
public interface IHostedMission;
