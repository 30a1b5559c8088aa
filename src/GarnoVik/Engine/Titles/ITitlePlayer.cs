namespace GarnoVik.Engine.Titles;

/// <summary>Plays a title's missions.</summary>
public interface ITitlePlayer;
