namespace GarnoVik.Platform;

/// <summary>Holds the game loop to a target frame rate.</summary>
public interface IFramePacer
{
    /// <summary>Waits out the rest of the current frame at <paramref name="targetFps"/>; zero or less does not wait.</summary>
    void WaitForNextFrame(int targetFps);
}
