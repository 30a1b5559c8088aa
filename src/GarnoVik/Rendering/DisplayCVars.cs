/*
 * Holds the CVar that records which rendering API was chosen.
 */
using GarnoVik.Core.Configuration;

namespace GarnoVik.Rendering;

/// <summary>Display CVars.</summary>
public static class DisplayCVars
{
    /// <summary>
    /// Unknown until a backend is set.
    /// </summary>
    public static readonly CVar<RendererBackend> Renderer = new("r_backend", RendererBackend.Unknown);
}
