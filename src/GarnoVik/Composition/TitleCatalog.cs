using GarnoVik.Core.Titles;
using GarnoVik.Engine.Configuration;
using GarnoVik.Engine.Titles;

namespace GarnoVik.Composition;

/// <summary>The titles that this build runs.</summary>
public static class TitleCatalog
{
    /// <summary>The title this build runs, its game data in a <c>game</c> folder.</summary>
    public static IGameTitleRuntime Default { get; } =
        new TitleRuntime(new GameTitle("GarnoVik"), new FileSystemConfig([("GAME", "game")]));

    /// <summary><paramref name="runtime"/> with its layout rooted at <paramref name="dataDir"/>.</summary>
    public static IGameTitleRuntime Rooted(IGameTitleRuntime runtime, string dataDir) =>
        new TitleRuntime(runtime.Title, runtime.Layout.RootedAt(dataDir));

    private sealed record TitleRuntime(GameTitle Title, FileSystemConfig Layout) : IGameTitleRuntime;
}
