/*
 * Checks small engine rules one at a time: log routing by level, parsing of the screenshot option,
 * loading filesys.cfg into the VFS, and applying a preset. Each test builds its own objects,
 * except the preset test, which changes the shared static FrameLimit CVar.
 */
using GarnoVik.Composition;
using GarnoVik.Core.Configuration.Presets;
using GarnoVik.Core.Diagnostics;
using GarnoVik.Engine.Configuration;
using GarnoVik.Engine.Vfs;
using GarnoVik.Host.Configuration;
using GarnoVik.Rendering;

namespace GarnoVik.Tests;

public sealed class RuleTests
{
    /// <summary>
    /// Keeps only the message text of each record, so the assertions can compare plain strings.
    /// </summary>
    private sealed class ListSink(LogLevel minimumLevel) : ILogSink
    {
        public List<string> Messages { get; } = [];

        public LogLevel MinimumLevel => minimumLevel;

        public void Emit(in LogRecord record) => Messages.Add(record.Message);
    }

    [Fact]
    public void RouterSendsEachRecordToTheSinksWhoseLevelItReaches()
    {
        var warnings = new ListSink(LogLevel.Warning);
        var everything = new ListSink(LogLevel.Debug);
        // With no router floor and filtering on, each sink gets only the records at or above its
        // own level: Information reaches the Debug sink but not the Warning sink.
        var router = new LogRouter(null, 1024).AddSink(warnings, true).AddSink(everything, true);

        router.Information("Test", "info");
        router.Warning("Test", "warning");
        router.Error("Test", "error", null);

        Assert.Equal(["warning", "error"], warnings.Messages);
        Assert.Equal(["info", "warning", "error"], everything.Messages);
    }

    [Fact]
    public void HostOptionsReadTheScreenshotPath()
    {
        // The unknown -v is skipped, and the argument after --screenshot is taken as the path.
        Assert.Equal("/tmp/shot.png", HostOptions.Parse(["-v", "--screenshot", "/tmp/shot.png"]).ScreenshotPath);
        Assert.Null(HostOptions.Parse([]).ScreenshotPath);
        // A trailing --screenshot has no value; the loop stops one argument short of the end, so
        // it never reads past the array.
        Assert.Null(HostOptions.Parse(["--screenshot"]).ScreenshotPath);
    }

    [Fact]
    public void FileSystemConfigRegistersTheFilesDevicesOrTheFallback()
    {
        var dir = Directory.CreateTempSubdirectory("garnovik-").FullName;
        var path = Path.Combine(dir, "filesys.cfg");
        var fallback = TitleCatalog.Default.Layout;
        // No file exists yet, so the same fallback instance is returned.
        Assert.Same(fallback, FileSystemConfig.LoadOrDefault(path, fallback));

        // The second line has no '=', so it is dropped, leaving one device whose folder is
        // resolved against the file's folder.
        File.WriteAllText(path, "SAVES = saves\nnot a device\n");
        var vfs = new VirtualFileSystem(new LogRouter(null, 1024));
        FileSystemConfig.LoadOrDefault(path, fallback).ApplyTo(vfs);
        // Deleting the folder before the assertion does not matter, because the device holds only
        // the path string.
        Directory.Delete(dir, true);

        Assert.Equal(new LocalFileDevice(Path.Combine(dir, "saves"), "SAVES"), Assert.Single(vfs.Devices).Value);
    }

    [Fact]
    public void PresetRegistryAppliesThePresetsValues()
    {
        // Starting from 0 rather than the default of 60 shows that the preset supplied the value.
        ReconstructionCVars.FrameLimit.Value = 0;
        GraphicsPresetRegistry.Default.Apply(GraphicsPreset.HighQuality);
        Assert.Equal(60, ReconstructionCVars.FrameLimit.Value);
    }
}
