/*
 * Drives the Android hosts' entry points as the loader does: Run on its own thread, then Stop
 * repeated until Run returns. The tests check the exit code and the CVars, environment and folders
 * that Run leaves behind. Each test gets a fresh temporary data folder, which is deleted on
 * dispose.
 */
using System.Runtime.InteropServices;
using GarnoVik.Rendering;

// The hosts keep their state, and the CVars theirs, in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarnoVik.Tests;

public sealed unsafe class HostTests : IDisposable
{
    private readonly string _dataDir = Directory.CreateTempSubdirectory("garnovik-").FullName;

    public void Dispose() => Directory.Delete(_dataDir, true);

    /// <summary>Calls Run on a game thread, as the loader does, then Stop until Run returns.</summary>
    private static int RunUntilStopped(Func<int> run, Action stop)
    {
        var exitCode = -1;
        // exitCode is written on the game thread and read only after Join has returned true.
        var game = new Thread(() => exitCode = run());
        game.Start();
        while (!game.Join(20)) stop();
        // Stop is called again every 20 ms until the thread ends, so the test does not depend on
        // when a single call arrives.
        return exitCode;
    }

    private int RunExported(nint nativeWindow)
    {
        // The path is passed as a UTF-8 pointer, as the loader passes it, and the options pointer
        // is 0.
        var dataDir = Marshal.StringToCoTaskMemUTF8(_dataDir);
        return RunUntilStopped(
            () => ((delegate* unmanaged<nint, int, int, nint, nint, int>)&OpenIGI.Android.AndroidHost.Run)(nativeWindow, 1080, 2400, dataDir, 0),
            () => ((delegate* unmanaged<void>)&OpenIGI.Android.AndroidHost.Stop)());
    }

    [Fact]
    public void ExportedRunRedirectsUserFoldersAndAppliesFirstRunDefaults()
    {
        // These values differ from the expected defaults, so the assertions below show that Run
        // set them.
        ReconstructionCVars.FrameLimit.Value = 5;
        FrameCVars.MissionWarmUp.Value = 0;

        // A non-zero window handle lets Run start its loop, and it returns 0 once Stop has ended
        // it.
        Assert.Equal(0, RunExported(1));
        Assert.Equal(_dataDir, Environment.GetEnvironmentVariable("HOME"));
        Assert.True(Directory.Exists(Path.Combine(_dataDir, ".config")));
        Assert.Equal(30, ReconstructionCVars.FrameLimit.Value);
        Assert.Equal(25, FrameCVars.MissionWarmUp.Value);
        Assert.Equal(RendererBackend.Vulkan, DisplayCVars.Renderer.Value);
    }

    [Fact]
    public void ExportedRunWithSettingsLeavesThemAlone()
    {
        // An existing settings.cfg, even an empty one, makes Run keep the CVar values that are set
        // below.
        File.WriteAllText(Path.Combine(_dataDir, "settings.cfg"), "");
        ReconstructionCVars.FrameLimit.Value = 5;
        FrameCVars.MissionWarmUp.Value = 7;

        Assert.Equal(0, RunExported(1));
        Assert.Equal(5, ReconstructionCVars.FrameLimit.Value);
        Assert.Equal(7, FrameCVars.MissionWarmUp.Value);
    }

    /// <summary>
    /// A zero window handle makes Run return 1.
    /// </summary>
    [Fact]
    public void ExportedRunWithoutWindowReturnsOne() => Assert.Equal(1, RunExported(0));

    [Fact]
    public void DelegateHostRunsToExitCodeZero()
    {
        var dataDir = Marshal.StringToCoTaskMemUTF8(_dataDir);
        // The managed Run is called directly rather than through an unmanaged function pointer.
        Assert.Equal(0, RunUntilStopped(() => GarnoVik.Android.AndroidHost.Run(1, 1080, 2400, dataDir, 0), GarnoVik.Android.AndroidHost.Stop));
    }
}
