namespace GarnoVik.Platform;

/// <summary>How a window occupies the screen.</summary>
public enum WindowMode
{
    Fullscreen
}
