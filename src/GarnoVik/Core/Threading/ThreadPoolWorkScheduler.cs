namespace GarnoVik.Core.Threading;

/// <summary>Schedules the engine's background work on the .NET thread pool.</summary>
public sealed class ThreadPoolWorkScheduler
{
    public static ThreadPoolWorkScheduler Instance { get; } = new();

    private ThreadPoolWorkScheduler()
    {
    }
}
