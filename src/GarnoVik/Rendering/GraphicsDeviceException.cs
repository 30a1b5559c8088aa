namespace GarnoVik.Rendering;

/// <summary>A graphics device or surface could not be created.</summary>
public sealed class GraphicsDeviceException(string message) : Exception(message);
