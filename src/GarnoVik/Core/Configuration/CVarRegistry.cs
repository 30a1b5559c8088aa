using System.Collections.Concurrent;

namespace GarnoVik.Core.Configuration;

/// <summary>The process-wide registry of console variables, by name.</summary>
public static class CVarRegistry
{
    private static readonly ConcurrentDictionary<string, object> _cvars = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Every registered CVar, ordered by name.</summary>
    public static IEnumerable<object> All => _cvars.OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase).Select(pair => pair.Value);

    /// <summary>Registers <paramref name="cvar"/>; registering a name again keeps one entry.</summary>
    public static void Register<T>(CVar<T> cvar) => _cvars[cvar.Name] = cvar;
}
