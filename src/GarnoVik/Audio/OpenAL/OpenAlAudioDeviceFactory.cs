namespace GarnoVik.Audio.OpenAL;

/// <summary>Creates the game's audio devices on OpenAL.</summary>
public sealed class OpenAlAudioDeviceFactory
{
    public static OpenAlAudioDeviceFactory Instance { get; } = new();

    private OpenAlAudioDeviceFactory()
    {
    }
}
