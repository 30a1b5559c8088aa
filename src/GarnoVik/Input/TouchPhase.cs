namespace GarnoVik.Input;

/// <summary>What happened to a pointer.</summary>
public enum TouchPhase
{
    Down,
    Move,
    Up
}
