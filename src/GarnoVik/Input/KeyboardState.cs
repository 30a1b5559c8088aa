namespace GarnoVik.Input;

/// <summary>The keys that are down, and this frame's key changes.</summary>
public sealed class KeyboardState
{
    private readonly HashSet<KeyCode> _down = [];
    private readonly List<(KeyCode Key, bool Down)> _changes = [];

    /// <summary>The keys that went down or up since the last <see cref="InputState.BeginFrame"/>, in order.</summary>
    public IReadOnlyList<(KeyCode Key, bool Down)> Changes => _changes;

    /// <summary>A key that is already in the given state, such as a repeated press, is no change.</summary>
    public void SetKey(KeyCode key, bool down)
    {
        if (down ? _down.Add(key) : _down.Remove(key)) _changes.Add((key, down));
    }

    internal void ClearChanges() => _changes.Clear();
}
