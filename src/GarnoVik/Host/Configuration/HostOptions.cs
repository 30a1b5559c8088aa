using GarnoVik.Core.Configuration.Presets;
using GarnoVik.Rendering;

namespace GarnoVik.Host.Configuration;

/// <summary>How the game host is asked to run.</summary>
public sealed record HostOptions
{
    /// <summary>Where a screenshot is written, given by <c>--screenshot PATH</c>; null for none.</summary>
    public string? ScreenshotPath { get; init; }

    public RendererBackend Renderer { get; init; }

    public GraphicsPreset FirstRunPreset { get; init; }

    public bool VanillaMenu { get; init; }

    /// <summary>Reads the options from command-line arguments; other arguments are ignored.</summary>
    public static HostOptions Parse(string[] args)
    {
        var options = new HostOptions();
        for (var i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--screenshot") options = options with { ScreenshotPath = args[++i] };
        }

        return options;
    }
}
