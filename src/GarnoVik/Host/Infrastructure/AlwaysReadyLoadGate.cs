namespace GarnoVik.Host.Infrastructure;

/// <summary>A load gate that never holds loading back.</summary>
public sealed class AlwaysReadyLoadGate
{
    public static AlwaysReadyLoadGate Instance { get; } = new();

    private AlwaysReadyLoadGate()
    {
    }
}
