namespace GarnoVik.Rendering;

/// <summary>The rendering API; Unknown means none was chosen.</summary>
public enum RendererBackend
{
    Unknown,
    Vulkan
}
