namespace GarnoVik.Core.Titles;

/// <summary>A game title that the engine can run.</summary>
public sealed record GameTitle(string Name);
