namespace GarnoVik.Platform;

/// <summary>The window's new size in pixels.</summary>
public sealed class WindowResizedEventArgs(int width, int height) : EventArgs
{
    public int Width { get; } = width;

    public int Height { get; } = height;
}
