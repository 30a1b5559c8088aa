using System.Diagnostics.CodeAnalysis;
using GarnoVik.Core.Titles;
using GarnoVik.Game.Hosting;

namespace GarnoVik.Host.Titles;

/// <summary>
/// The set of game titles this build wires, and the dispatch onto each.
/// </summary>
public interface ITitleCatalog
{
    /// <summary>Every title with a wired backend.</summary>
    IReadOnlyList<GameTitle> Titles { get; }

    /// <summary>The wired backend for <paramref name="title"/>, when it has one.</summary>
    bool TryResolve(GameTitle title, [NotNullWhen(true)] out TitleBinding? binding);

    /// <summary>The hosted-mission contract, given the services it runs against.</summary>
    IHostedMission CreateHostedMission(IMissionHostServices services);
}
