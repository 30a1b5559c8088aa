namespace GarnoVik.Rendering;

/// <summary>A video mode: size in pixels, colour depth and refresh rate.</summary>
public record struct DisplayMode(int Width, int Height, int BitsPerPixel, int RefreshRate);
