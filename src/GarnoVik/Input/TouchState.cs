namespace GarnoVik.Input;

/// <summary>The pointers that are down, and this frame's touch changes.</summary>
public sealed class TouchState
{
    private readonly Dictionary<int, (float X, float Y)> _pointers = [];
    private readonly List<(TouchPhase Phase, int Id, float X, float Y)> _changes = [];

    /// <summary>The changes since the last <see cref="InputState.BeginFrame"/>, in order.</summary>
    public IReadOnlyList<(TouchPhase Phase, int Id, float X, float Y)> Changes => _changes;

    public void Down(int id, float x, float y) => Apply(TouchPhase.Down, id, x, y);

    /// <summary>A move of a pointer that is not down is ignored.</summary>
    public void Move(int id, float x, float y)
    {
        if (_pointers.ContainsKey(id)) Apply(TouchPhase.Move, id, x, y);
    }

    /// <summary>A lift of a pointer that is not down is ignored.</summary>
    public void Up(int id, float x, float y)
    {
        if (_pointers.Remove(id)) _changes.Add((TouchPhase.Up, id, x, y));
    }

    internal void ClearChanges() => _changes.Clear();

    private void Apply(TouchPhase phase, int id, float x, float y)
    {
        _pointers[id] = (x, y);
        _changes.Add((phase, id, x, y));
    }
}
