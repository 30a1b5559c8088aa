using GarnoVik.Input;

namespace GarnoVik.Platform;

/// <summary>The window the game renders to and reads input from.</summary>
public interface IGameWindow
{
    event EventHandler<WindowResizedEventArgs>? Resized;

    /// <summary>Input as of the last <see cref="PumpEvents"/>.</summary>
    InputState Input { get; }

    /// <summary>True once the window has been asked to close.</summary>
    bool IsClosing { get; }

    /// <summary>Applies the input and window events that arrived since the last call.</summary>
    void PumpEvents();
}
