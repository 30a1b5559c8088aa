/*
 * Starts the game on Android from native entry points. Run turns the raw window handle, size and
 * UTF-8 strings into managed values and points the home and config directories at the data
 * directory. It then installs an OpenAL library resolver and builds the file system, Vulkan
 * objects and graphics device. Finally it creates a GameHost again and again until the game
 * returns an exit code other than 42. The touch, key, resize and stop callbacks reach the game
 * only through the static _window, so they do nothing before Run creates it or after its finally
 * block clears it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using GarnoVik.Core.Diagnostics;
using GarnoVik.Core.Threading;
using GarnoVik.Engine.Vfs;
using GarnoVik.Host;
using GarnoVik.Host.Configuration;
using GarnoVik.Host.Infrastructure;
using GarnoVik.Rendering.Pipeline;
using GarnoVik.Rendering.Vulkan;
using GarnoVik.Rendering.Vulkan.Rhi;
using GarnoVik.Rendering;
using GarnoVik.Audio.OpenAL;
using GarnoVik.Audio;
using GarnoVik.Core.Configuration.Presets;

namespace GarnoVik.Android;

/// <summary>
/// Entry points for the native Android host loader.
/// </summary>
public static class AndroidHost
{
    /// <summary>
    /// Each delegate has the same parameter list as the static method of the same role below: Run,
    /// OnTouch, OnKey, OnResize and Stop.
    /// </summary>
    public delegate int RunCallback(nint nativeWindow, int width, int height, nint dataDirPtr, nint optionsPtr);
    public delegate void TouchCallback(int action, int pointerId, float x, float y);
    public delegate void KeyCallback(int keyCode, int down);
    public delegate void ResizeCallback(int width, int height);
    public delegate void StopCallback();

    /// <summary>
    /// Run sets these static fields and the callbacks read them. Run's finally block disposes and
    /// nulls them all, so they are only non-null while Run is executing.
    /// </summary>
    private static GameHost? _gameHost;
    private static AndroidGameWindow? _window;
    private static VulkanRhi? _vulkan;
    private static GraphicsDevice? _device;
    private static LogRouter? _logger;
    
    /// <summary>
    /// Run the game host on the provided ANativeWindow with the given size, data directory and options.
    /// </summary>
    public static int Run(
        nint nativeWindow,
        int width,
        int height,
        nint dataDirPtr,
        nint optionsPtr)
    {
        // The larger side is always treated as the width. For example, a portrait 1080x2400
        // surface becomes 2400x1080, and the window, Vulkan surface and display mode all receive
        // that landscape order.
        var maxDim = Math.Max(width, height);
        var minDim = Math.Min(width, height);
        // A null pointer becomes an empty string. With an empty dataDir, the directory redirect is
        // skipped and later Path.Combine calls produce relative paths such as "settings.cfg".
        var dataDir = Marshal.PtrToStringUTF8(dataDirPtr) ?? string.Empty;
        var optionString = Marshal.PtrToStringUTF8(optionsPtr) ?? string.Empty;

        // Redirect home, config, data, and current working directories explicitly to the dynamic dataDir
        if (!string.IsNullOrEmpty(dataDir))
        {
            // The environment variables are set before the logger, config and game host are
            // created, so anything that reads HOME or the XDG variables later sees the data
            // directory.
            var configDir = Path.Combine(dataDir, ".config");
            Environment.SetEnvironmentVariable("HOME", dataDir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dataDir, ".local", "share"));
            Environment.SetEnvironmentVariable("GarnoVik_USER_DIR", dataDir);

            // Ensure directories exist natively
            try { Directory.CreateDirectory(configDir); } catch { }

            // Set CWD if possible
            try { Directory.SetCurrentDirectory(AppContext.BaseDirectory); } catch { }
        }

        // The logger must exist before the resolver is registered, because the resolver lambda
        // logs through _logger whenever it is called.
        _logger = new LogRouter(null, 1024).AddSink(new AndroidLogSink(), true);
        _logger.Information("AndroidHost", $"Booting GarnoVik Android native host: {maxDim}x{minDim}, dataDir: '{dataDir}'");

        try
        {
            // Determine dynamic library directory based on dataDir parent
            string parentDir = string.IsNullOrEmpty(dataDir) ? string.Empty : Path.GetDirectoryName(dataDir) ?? dataDir;
            // The lambda captures this value once, at registration time, so later changes to the
            // environment variable are not seen.
            string nativeLibDir = Environment.GetEnvironmentVariable("GarnoVik_NATIVE_LIB_DIR") ?? string.Empty;

            // Register OpenAL dynamic resolver to load from multiple Android paths
            NativeLibrary.SetDllImportResolver(typeof(Silk.NET.OpenAL.AL).Assembly, (libraryName, assembly, searchPath) =>
            {
                // Only library names containing "openal" are probed. Any other name skips straight
                // to the zero return and gets the runtime's default lookup.
                if (libraryName.Contains("openal", StringComparison.OrdinalIgnoreCase))
                {
                    // Try well-defined absolute paths and relative paths in preference order
                    string[] candidatePaths =
                    [
                        Path.Combine(nativeLibDir, "libopenal.so"),
                        Path.Combine(AppContext.BaseDirectory, "libopenal.so"),
                        Path.Combine(parentDir, "managed", "libopenal.so"),                       // managed\libopenal.so
                        Path.Combine(parentDir, "libopenal.so"),                                  // libopenal.so
                        Path.Combine(dataDir, "libopenal.so"),                                    // data\libopenal.so
                        "/data/user/0/com.garnovik.app/files/managed/libopenal.so",             // Absolute internal managed
                        "/data/user/0/com.garnovik.app/files/libopenal.so",                     // Absolute internal root
                        "libopenal.so",                                                            // Plain lookup
                        "openal"                                                                   // Plain lookup
                    ];

                    foreach (string candidate in candidatePaths)
                    {
                        // The first candidate that loads wins. Exceptions from one path are
                        // swallowed so the search moves on to the next path.
                        if (string.IsNullOrEmpty(candidate)) continue;
                        try
                        {
                            if (NativeLibrary.TryLoad(candidate, assembly, searchPath, out nint handle))
                            {
                                _logger.Information("AndroidHost", $"Resolved OpenAL via: {candidate}");
                                return handle;
                            }
                        }
                        catch { }
                    }
                    // After the warning, control falls through to the zero return, and the runtime
                    // then tries its own lookup.
                    _logger.Warning("AndroidHost", $"Failed to resolve OpenAL from all candidates for library {libraryName}", null);
                }
                return IntPtr.Zero; // Fallback to default
            });
        }
        catch (Exception ex)
        {
            // A failure to register the resolver is only logged, and startup goes on to build the
            // host.
            _logger.Error("AndroidHost", "Error setting OpenAL resolver", ex);
        }

        try
        {
            // Options are split on single spaces with empty entries removed, so no argument can
            // contain a space. An empty or blank option string parses as no arguments.
            var options = HostOptions.Parse(
                string.IsNullOrWhiteSpace(optionString)
                    ? Array.Empty<string>()
                    : optionString.Split(' ', StringSplitOptions.RemoveEmptyEntries));

            var runtime = GarnoVik.Composition.TitleCatalog.Default;

            // Canonical VFS rooted at the dynamic dataDir
            var vfs = new GarnoVik.Engine.Vfs.VirtualFileSystem(_logger);
            // The file system is rooted at dataDir under the device name "LOCAL", and filesys.cfg
            // is then read from the same directory and applied to it.
            vfs.RegisterDevice(new GarnoVik.Engine.Vfs.LocalFileDevice(dataDir, "LOCAL"));
            var vfsConfig = GarnoVik.Engine.Configuration.FileSystemConfig.LoadOrDefault(
                Path.Combine(dataDir, "filesys.cfg"), runtime.Layout);
            vfsConfig.ApplyTo(vfs);

            _window = new AndroidGameWindow(maxDim, minDim);
            var platform = new AndroidPlatformHost(_window);

            _logger.Information("AndroidHost", "Creating Vulkan surface provider on unlocked native window...");
            // The Vulkan surface is created directly on the native window, using the
            // landscape-ordered size.
            _vulkan = VulkanRhi.CreateForSurface(new AndroidVulkanSurfaceProvider(nativeWindow), maxDim, minDim, true, _logger, false, null);

            var displayMode = new GarnoVik.Rendering.DisplayMode(maxDim, minDim, 32, 60);
            // The device's screenshot flag is true only when the parsed options contain a
            // screenshot path.
            _device = new GraphicsDevice(_vulkan.Device, ref displayMode, options.ScreenshotPath is not null, _logger);
            _logger.Information("AndroidHost", $"Vulkan initialized on adapter: {_vulkan.Device.AdapterName}");

            // Registry init
            GarnoVik.Rendering.Generated.CVarRegistrations.RegisterAll();
            // Both registries run before the default values below are assigned to their CVars.
            GarnoVik.Game.Generated.CVarRegistrations.RegisterAll();

            // Apply built-in default settings when no settings file exists
            bool cfgExists = File.Exists(Path.Combine(dataDir, "settings.cfg"));
            // Built-in defaults are applied only when settings.cfg is missing. The HighQuality
            // preset is applied first, then individual values such as a frame limit of 30 override
            // parts of it.
            if (!cfgExists)
            {
                GraphicsPresetRegistry.Default.Apply(GraphicsPreset.HighQuality);
                GarnoVik.Rendering.FrameCVars.MissionWarmUp.Value = 25;
                GarnoVik.Rendering.LightingCVars.Deferred.Value = false;
                GarnoVik.Rendering.FrameCVars.OffscreenScene.Value = false;
                GarnoVik.Rendering.LightingCVars.Lighting.Value = GarnoVik.Rendering.LightingModel.AutoDetect;
                GarnoVik.Rendering.DisplayCVars.Renderer.Value = GarnoVik.Rendering.RendererBackend.Vulkan;
                GarnoVik.Rendering.ReconstructionCVars.FrameLimit.Value = 30;
            }

            // Default to Vulkan on Android if not set in CVar
            var selectedBackend = GarnoVik.Rendering.DisplayCVars.Renderer.Value;
            // A renderer still set to Unknown falls back to Vulkan, and that choice is written
            // back to the CVar.
            if (selectedBackend == GarnoVik.Rendering.RendererBackend.Unknown)
            {
                selectedBackend = GarnoVik.Rendering.RendererBackend.Vulkan;
                GarnoVik.Rendering.DisplayCVars.Renderer.Value = GarnoVik.Rendering.RendererBackend.Vulkan;
            }

            _logger.Information("AndroidHost", $"Using rendering API: {selectedBackend} (Settings exist: {cfgExists})");

            // Each pass builds a fresh GameHost but reuses the same window, device, file system
            // and logger. Exit code 42 restarts the loop, and any other exit code is returned.
            while (true)
            {
                _gameHost = new GameHost(
                    platform,
                    _window,
                    _device,
                    OpenAlAudioDeviceFactory.Instance,
                    ThreadPoolWorkScheduler.Instance,
                    AlwaysReadyLoadGate.Instance,
                    GarnoVik.Composition.TitleCatalog.Rooted(runtime, dataDir),
                    runtime.Title,
                    vfs,
                    options with { Renderer = selectedBackend, FirstRunPreset = GraphicsPreset.HighQuality, VanillaMenu = true },
                    dataDir,
                    _logger);

                _logger.Information("AndroidHost", "Starting game loop...");
                var exitCode = _gameHost.Run();
                _logger.Information("AndroidHost", $"Game loop finished with exit code {exitCode}");

                // The host is disposed and nulled before the exit code is checked, so the finally
                // block does not dispose it a second time.
                _gameHost.Dispose();
                _gameHost = null;

                if (exitCode != 42)
                {
                    return exitCode;
                }

                _logger.Information("AndroidHost", "Restart requested: reloading GameHost with fresh configuration...");
            }
        }
        catch (Exception ex)
        {
            // Any exception becomes exit code 1 after it is logged, and the finally block still
            // runs afterwards.
            _logger.Error("AndroidHost", "Fatal error during game execution", ex);
            return 1;
        }
        finally
        {
            // Teardown reverses creation order: host, device, Vulkan, then window. Nulling _window
            // turns the input callbacks into no-ops.
            _gameHost?.Dispose();
            _gameHost = null;

            _device?.Dispose();
            _device = null;

            _vulkan?.Dispose();
            _vulkan = null;

            _window?.Dispose();
            _window = null;
        }
    }

    public static void OnTouch(int action, int pointerId, float x, float y)
    {
        // The touch event is queued on the window, or dropped when no window exists.
        _window?.EnqueueTouch(action, pointerId, x, y);
    }

    public static void OnKey(int keyCode, int down)
    {
        // Any non-zero down value counts as a press.
        _window?.EnqueueKey(keyCode, down != 0);
    }

    public static void OnResize(int width, int height)
    {
        // The new size uses the same max/min ordering as Run, so a resize keeps the landscape
        // order.
        var maxDim = Math.Max(width, height);
        var minDim = Math.Min(width, height);
        _window?.EnqueueResize(maxDim, minDim);
    }

    public static void Stop()
    {
        // Stop only closes the window and disposes nothing. All disposal stays in Run's finally
        // block.
        _window?.Close();
    }
}
