namespace GarnoVik.Platform;

/// <summary>What a window is asked to be when it is created.</summary>
public readonly record struct WindowSettings;
