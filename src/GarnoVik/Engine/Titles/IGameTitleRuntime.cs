using GarnoVik.Core.Titles;
using GarnoVik.Engine.Configuration;

namespace GarnoVik.Engine.Titles;

/// <summary>A title as the engine runs it.</summary>
public interface IGameTitleRuntime
{
    GameTitle Title { get; }

    /// <summary>The title's default VFS devices, used when there is no filesys.cfg.</summary>
    FileSystemConfig Layout { get; }
}
