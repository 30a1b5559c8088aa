namespace GarnoVik.Platform;

/// <summary>The platform services a game host runs on.</summary>
public interface IPlatformHost
{
    string Name { get; }

    IFramePacer CreateFramePacer();
}
