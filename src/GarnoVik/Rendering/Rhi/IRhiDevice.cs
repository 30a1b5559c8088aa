namespace GarnoVik.Rendering.Rhi;

/// <summary>A GPU device behind the render hardware interface.</summary>
public interface IRhiDevice
{
    string AdapterName { get; }
}
