using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering;

/// <summary>Reconstruction CVars.</summary>
public static class ReconstructionCVars
{
    /// <summary>Frames per second the game loop is paced at; zero does not pace.</summary>
    public static readonly CVar<int> FrameLimit = new("r_frameLimit", 60);
}
