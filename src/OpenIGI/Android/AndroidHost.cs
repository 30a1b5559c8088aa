/*
 * Exposes native entry points for the Android side: Run boots the engine on the calling thread and
 * does not return until the game ends, while the other exports forward input, resize and stop
 * requests to the window it created. Run points HOME and the XDG directories at the data
 * directory, installs an OpenAL library resolver, parses options, and builds the file system,
 * window, Vulkan device and graphics device. It then creates a GameHost and runs it, again and
 * again while the exit code asks for a restart. The static fields are shared state: the callbacks
 * act only while _window is non-null, and Run's finally block disposes and clears everything.
 */
using System.Runtime.InteropServices;
using GarnoVik.Android;
using GarnoVik.Audio.OpenAL;
using GarnoVik.Composition;
using GarnoVik.Core.Configuration.Presets;
using GarnoVik.Core.Diagnostics;
using GarnoVik.Core.Threading;
using GarnoVik.Core.Titles;
using GarnoVik.Engine.Configuration;
using GarnoVik.Engine.Titles;
using GarnoVik.Engine.Vfs;
using GarnoVik.Game.Generated;
using GarnoVik.Host;
using GarnoVik.Host.Configuration;
using GarnoVik.Host.Infrastructure;
using GarnoVik.Rendering;
using GarnoVik.Rendering.Generated;
using GarnoVik.Rendering.Pipeline;
using GarnoVik.Rendering.Rhi;
using GarnoVik.Rendering.Vulkan;
using GarnoVik.Rendering.Vulkan.Rhi;

namespace OpenIGI.Android;

/// <summary>
///     AOT exports for Android JNI. We use UnmanagedCallersOnly to expose managed methods to Java.
/// </summary>
public static class AndroidHost
{
    /// <summary>
    /// Non-null only while a GameHost is alive; cleared after each loop pass and in Run's finally
    /// block.
    /// </summary>
    private static GameHost? _gameHost;
    /// <summary>
    /// Read by every input export; null before Run creates it and after Run finishes, so events
    /// arriving then are dropped.
    /// </summary>
    private static AndroidGameWindow? _window;
    private static GraphicsDevice? _device;
    private static VulkanRhi? _vulkanRhi;
    private static LogRouter? _logger;
    /// <summary>
    /// Held in a static field so the delegate given to SetDllImportResolver stays referenced for
    /// the life of the class.
    /// </summary>
    private static DllImportResolver? _openAlResolver;
    /// <summary>
    /// Guard flags make each AppDomain handler subscribe once per process, even if Run is called
    /// again.
    /// </summary>
    private static bool _unhandledExceptionHandlerAdded;
    private static bool _firstChanceExceptionHandlerAdded;

    /// <summary>
    /// Mirrors the Run export's signature; both pointer arguments are UTF-8 C strings.
    /// </summary>
    public delegate int RunCallback(
        IntPtr nativeWindow,
        int width,
        int height,
        IntPtr dataDirPtr,
        IntPtr optionsPtr
    );

    public delegate void StopCallback();

    public delegate void ResizeCallback(int width, int height);

    public delegate void TouchCallback(int action, int pointerId, float x, float y);

    public delegate void KeyCallback(int keyCode, int down);

    [UnmanagedCallersOnly(EntryPoint = "Run")]
    public static int Run(
        IntPtr nativeWindow,
        int width,
        int height,
        IntPtr dataDirPtr,
        IntPtr optionsPtr
    )
    {
        // Global unhandled exception handler for unhandled exceptions in managed code, added once
        // per process however often Run is called
        if (!_unhandledExceptionHandlerAdded)
        {
            _unhandledExceptionHandlerAdded = true;
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                Exception ex = (Exception)args.ExceptionObject;
                Console.WriteLine($"[AndroidHost] FATAL UNHANDLED EXCEPTION: {ex}");
            };
        }

        // Forces landscape: a 1080x2400 portrait surface becomes videoWidth 2400, videoHeight
        // 1080.
        int videoWidth = Math.Max(width, height);
        int videoHeight = Math.Min(width, height);

        // A null pointer gives an empty string, which skips the environment setup below and makes
        // later Path.Combine results relative file names such as "settings.cfg".
        string dataDir = Marshal.PtrToStringUTF8(dataDirPtr) ?? string.Empty;
        string options = Marshal.PtrToStringUTF8(optionsPtr) ?? string.Empty;

        if (!string.IsNullOrEmpty(dataDir))
        {
            // Points per-user directory lookups at the app data directory, so anything resolved
            // from HOME or XDG variables lands inside it.
            string xdgConfigHome = Path.Combine(dataDir, ".config");
            Environment.SetEnvironmentVariable("HOME", dataDir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdgConfigHome);
            Environment.SetEnvironmentVariable(
                "XDG_DATA_HOME",
                Path.Combine(dataDir, ".local", "share")
            );
            Environment.SetEnvironmentVariable("GarnoVik_USER_DIR", dataDir);

            // Directory creation is best effort; a failure is swallowed and startup continues.
            try
            {
                Directory.CreateDirectory(xdgConfigHome);
            }
            catch { }

            try
            {
                // Relative paths then resolve against the app base directory, not dataDir.
                Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            }
            catch { }
        }

        // A new router is made on each Run and replaces the field; the first-chance handler reads
        // the field, so it logs through this one.
        _logger = new LogRouter(null, 1024).AddSink(new AndroidLogSink(), true);
        _logger.Information(
            "AndroidHost",
            $"Booting GarnoVik Android native host: {videoWidth}x{videoHeight}, dataDir: '{dataDir}'"
        );

        try
        {
            // For dataDir "/a/files" parentDir is "/a"; it stays empty when dataDir is empty.
            string parentDir = string.IsNullOrEmpty(dataDir)
                ? string.Empty
                : Path.GetDirectoryName(dataDir) ?? dataDir;
            // If the variable is unset this is empty, and Path.Combine turns the first candidate
            // into the bare name "libopenal.so".
            string nativeLibDir =
                Environment.GetEnvironmentVariable("GarnoVik_NATIVE_LIB_DIR")
                ?? string.Empty;

            _openAlResolver = (libraryName, assembly, searchPath) =>
            {
                // Other library names fall through to IntPtr.Zero, which tells the runtime to use
                // its default probing.
                if (libraryName.Contains("openal", StringComparison.OrdinalIgnoreCase))
                {
                    // Tried in order and the first successful load wins, so the explicit
                    // directories take priority over the bare names at the end.
                    string[] candidates =
                    [
                        Path.Combine(nativeLibDir, "libopenal.so"),
                        Path.Combine(AppContext.BaseDirectory, "libopenal.so"),
                        Path.Combine(parentDir, "managed", "libopenal.so"),
                        Path.Combine(parentDir, "libopenal.so"),
                        Path.Combine(dataDir, "libopenal.so"),
                        "/data/user/0/com.garnovik.app/files/managed/libopenal.so",
                        "/data/user/0/com.garnovik.app/files/libopenal.so",
                        "libopenal.so",
                        "openal",
                    ];

                    foreach (string candidate in candidates)
                    {
                        if (!string.IsNullOrEmpty(candidate))
                        {
                            // Swallowing exceptions here means one malformed candidate does not
                            // stop the rest from being tried.
                            try
                            {
                                if (
                                    NativeLibrary.TryLoad(
                                        candidate,
                                        assembly,
                                        searchPath,
                                        out IntPtr handle
                                    )
                                )
                                {
                                    _logger
                                        .Information(
                                            "AndroidHost",
                                            $"Resolved OpenAL via: {candidate}"
                                        );
                                    return handle;
                                }
                            }
                            catch { }
                        }
                    }

                    // Every candidate failed; returning IntPtr.Zero lets default probing make a
                    // last attempt.
                    _logger
                        .Warning(
                            "AndroidHost",
                            $"Failed to resolve OpenAL from all candidates for library {libraryName}"
                        );
                }
                return IntPtr.Zero;
            };

            // Applies only to the Silk.NET OpenAL assembly. The runtime throws if a resolver is
            // already set for it, as on a second Run in the same process, and the catch below logs
            // that without aborting.
            NativeLibrary.SetDllImportResolver(
                typeof(Silk.NET.OpenAL.AL).Assembly,
                _openAlResolver
            );
        }
        catch (Exception ex)
        {
            _logger.Error("AndroidHost", "Error setting OpenAL resolver", ex);
        }

        try
        {
            // Parse Host Options
            HostOptions hostOptions = HostOptions.Parse(
                string.IsNullOrWhiteSpace(options)
                    ? []
                    : options.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            );

            IGameTitleRuntime titleRuntime = TitleCatalog.Default;

            // Initialize Virtual File System
            VirtualFileSystem vfs = new VirtualFileSystem(_logger);
            // Files under dataDir are mounted as the "LOCAL" device, then mappings from
            // filesys.cfg, or defaults derived from the title layout, are applied on top.
            vfs.RegisterDevice(new LocalFileDevice(dataDir, "LOCAL"));
            FileSystemConfig
                .LoadOrDefault(Path.Combine(dataDir, "filesys.cfg"), titleRuntime.Layout)
                .ApplyTo(vfs);

            // Created with the swapped size before the non-positive fallbacks below, so a zero
            // size reaches the window unchanged.
            _window = new AndroidGameWindow(videoWidth, videoHeight);
            AndroidPlatformHost platformHost = new AndroidPlatformHost(_window);

            // Check for existing settings
            string settingsFile = Path.Combine(dataDir, "settings.cfg");
            // Checked before any engine code runs, so it reflects the state left by earlier
            // launches and decides whether first-launch defaults apply.
            bool hasSettings = File.Exists(settingsFile);

            _logger.Information(
                "AndroidHost",
                "Vulkan-only build: ignoring r_backend setting, forcing Vulkan 1.3."
            );

            // Android runs the forward pipeline, presents directly to the
            // swapchain and keeps the remastered HUD off.
            LightingCVars.Deferred.Value = false;
            FrameCVars.OffscreenScene.Value = false;
            LightingCVars.Lighting.Value = LightingModel.AutoDetect;
            HudCVars.RemasteredHud.Value = false;

            if (!hasSettings)
            {
                // The preset is applied first so the individual values set after it override its
                // choices.
                GraphicsPresetRegistry.Default.Apply(GraphicsPreset.HighQuality);
                // First launch: 25-frame mission warm-up, Vulkan renderer
                // and a 30-FPS reconstruction cap.
                FrameCVars.MissionWarmUp.Value = 25;
                DisplayCVars.Renderer.Value = RendererBackend.Vulkan;
                ReconstructionCVars.FrameLimit.Value = 30;
            }

            // Every first-chance exception is logged, including ones that are caught later, such
            // as the swallowed exceptions in the resolver and directory setup. The handler is added
            // once per process and logs through the latest Run's router.
            if (!_firstChanceExceptionHandlerAdded)
            {
                _firstChanceExceptionHandlerAdded = true;
                AppDomain.CurrentDomain.FirstChanceException += (sender, args) =>
                {
                    _logger?.Information(
                        "AndroidHost",
                        $"[FirstChanceException] {args.Exception.GetType().Name}: {args.Exception.Message}"
                    );
                };
            }

            // Fallback size when the native side reports a non-positive dimension; used for the
            // Vulkan surface and the display mode.
            if (videoWidth <= 0)
            {
                videoWidth = 1280;
            }

            if (videoHeight <= 0)
            {
                videoHeight = 720;
            }

            // Thrown inside the try, so it is logged again, Run returns 1, and the finally block
            // disposes whatever was created.
            if (nativeWindow == IntPtr.Zero)
            {
                _logger.Error("AndroidHost", "ERROR: Native window handle is IntPtr.Zero!", null);
                throw new InvalidOperationException("Native window handle is IntPtr.Zero!");
            }

            // Initialize Native Vulkan RHI/Device
            _logger.Information("AndroidHost", "Initializing native Vulkan 1.3 device.");
            DisplayCVars.Renderer.Value = RendererBackend.Vulkan;

            // The surface provider wraps the native window handle that Vulkan presents to.
            _vulkanRhi = VulkanRhi.CreateForSurface(
                new AndroidVulkanSurfaceProvider(nativeWindow),
                videoWidth,
                videoHeight,
                true,
                _logger,
                false,
                null
            );

            IRhiDevice rhiDevice = _vulkanRhi.Device;
            // 32 bits per pixel at 60 Hz for the chosen landscape size.
            DisplayMode displayMode = new DisplayMode(
                videoWidth,
                videoHeight,
                32,
                60
            );
            // The boolean is true only when a screenshot path was given in the options.
            _device = new GraphicsDevice(
                rhiDevice,
                ref displayMode,
                hostOptions.ScreenshotPath is not null,
                _logger
            );
            _logger.Information(
                "AndroidHost",
                $"Native Vulkan initialized on adapter: {rhiDevice.AdapterName}"
            );
            GarnoVik.Rendering.Generated.CVarRegistrations.RegisterAll();
            GarnoVik.Game.Generated.CVarRegistrations.RegisterAll();

            // Vulkan is the only render path on Android.
            const RendererBackend backend = RendererBackend.Vulkan;
            _logger.Information(
                "AndroidHost",
                $"Using rendering API: {backend} (Settings exist: {hasSettings})"
            );

            // Start game host loop
            while (true)
            {
                // Each pass builds a fresh GameHost but reuses the same platform host, window,
                // device, file system and logger. The with-expression overrides only the renderer,
                // first-run preset and menu flag on the parsed options.
                _gameHost = new GameHost(
                    platformHost,
                    _window,
                    _device,
                    OpenAlAudioDeviceFactory.Instance,
                    ThreadPoolWorkScheduler.Instance,
                    AlwaysReadyLoadGate.Instance,
                    TitleCatalog.Rooted(titleRuntime, dataDir),
                    titleRuntime.Title,
                    vfs,
                    hostOptions with
                    {
                        Renderer = backend,
                        FirstRunPreset = GraphicsPreset.HighQuality,
                        VanillaMenu = true,
                    },
                    dataDir,
                    _logger
                );

                _logger.Information("AndroidHost", "Starting game loop...");
                // Blocks until the game loop ends.
                int exitCode = _gameHost.Run();

                _logger.Information("AndroidHost", $"Game loop finished with exit code {exitCode}");
                _gameHost.Dispose();
                _gameHost = null;

                // Exit code 42 restarts the loop with a new GameHost; any other value, such as 0,
                // is returned straight to the native caller.
                if (exitCode != 42)
                {
                    return exitCode;
                }

                _logger.Information(
                    "AndroidHost",
                    "Restart requested: reloading GameHost with fresh configuration..."
                );
            }
        }
        catch (Exception ex)
        {
            // Any exception during setup or the loop is logged and reported as exit code 1.
            _logger.Error("AndroidHost", "Fatal error during game execution", ex);
            return 1;
        }
        finally
        {
            // Runs on every exit path, disposing in reverse creation order. _gameHost is already
            // null after a normal loop exit, so that call matters only when an exception
            // interrupted a pass. Clearing the fields turns later callbacks into no-ops.
            _gameHost?.Dispose();
            _gameHost = null;
            _device?.Dispose();
            _device = null;
            _vulkanRhi?.Dispose();
            _vulkanRhi = null;
            _window?.Dispose();
            _window = null;
        }
    }

    [UnmanagedCallersOnly(EntryPoint = "OnTouch")]
    public static void OnTouch(int action, int pointerId, float x, float y)
    {
        // Action and pointer id are forwarded unchanged; the window queues the event rather than
        // handling it on this thread.
        _window?.EnqueueTouch(action, pointerId, x, y);
    }

    [UnmanagedCallersOnly(EntryPoint = "OnNativeTouch")]
    public static void OnNativeTouch(int action, float x, float y)
    {
        // Single-pointer variant that always reports pointer id 0.
        _window?.EnqueueTouch(action, 0, x, y);
    }

    [UnmanagedCallersOnly(EntryPoint = "OnKey")]
    public static void OnKey(int keyCode, int down)
    {
        // Any non-zero value counts as pressed.
        _window?.EnqueueKey(keyCode, down != 0);
    }

    [UnmanagedCallersOnly(EntryPoint = "OnResize")]
    public static void OnResize(int width, int height)
    {
        // Same landscape swap as Run, so a resize to 1080x2400 queues 2400x1080.
        int videoWidth = Math.Max(width, height);
        int videoHeight = Math.Min(width, height);
        _window?.EnqueueResize(videoWidth, videoHeight);
    }

    [UnmanagedCallersOnly(EntryPoint = "Stop")]
    public static void Stop()
    {
        // Only closes the window; disposal is left to Run's finally block.
        _window?.Close();
    }
}
