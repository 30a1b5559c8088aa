namespace GarnoVik.Input;

/// <summary>Touch and keyboard state, with the changes of the current frame.</summary>
public sealed class InputState
{
    public TouchState Touch { get; } = new();

    public KeyboardState Keyboard { get; } = new();

    /// <summary>Starts a frame: what is down stays, the last frame's changes are cleared.</summary>
    public void BeginFrame()
    {
        Touch.ClearChanges();
        Keyboard.ClearChanges();
    }
}
