/*
 * Bundles, for mission-outcome code, the objective, cutscene, title, menu and window services, the
 * active profile, the mission catalogue and the event hub, plus commands such as starting a
 * mission by integer id or saving configuration.
 */
using GarnoVik.Game.World;
using GarnoVik.Engine.Events;
using GarnoVik.Engine.Titles;
using GarnoVik.Game.Player;
using GarnoVik.Platform;
using GarnoVik.Presentation.Menu;

namespace GarnoVik.Host.Services;

/// <summary>The mission's outcome — death, completion flow and player/world sync.</summary>
internal interface IMissionOutcomeHost
{
    MissionObjectiveRuntime Objectives { get; }
    CutsceneRuntime Cutscenes { get; }
    ITitlePlayer TitlePlayer { get; }
    MenuFlow Menu { get; }
    GarnoVik.Platform.IGameWindow Window { get; }
    PlayerProfile ActiveProfile { get; }
    IMissionCatalogue<MissionDescriptor> Missions { get; }
    GameEvents Events { get; }

    void CloseComputer();
    void HoldPlayerStill();
    void SaveConfiguration();
    void StartMission(int id);
    void ReleasePlayedMission();
}
