using System;
using System.Runtime.InteropServices;
using GarnoVik.Core.Diagnostics;

namespace GarnoVik.Android;

/// <summary>
/// Log sink that writes to logcat through <c>__android_log_print</c>. Levels map
/// as follows: Trace → VERBOSE, Debug → DEBUG, Information → INFO, Warning → WARN,
/// Error → ERROR, Critical → FATAL.
/// </summary>
public sealed unsafe partial class AndroidLogSink : ILogSink
{
    /// <summary>Default tag emitted on every Android.Log call.</summary>
    private const string Tag = "GarnoVik";

    /// <summary>
    /// Trace records are below this level and so are not expected here, although the switch still
    /// maps Trace.
    /// </summary>
    public LogLevel MinimumLevel => LogLevel.Debug;

    public void Emit(in LogRecord record)
    {
        var priority = record.Level switch
        {
            LogLevel.Trace => 2,       // ANDROID_LOG_VERBOSE
            LogLevel.Debug => 3,       // ANDROID_LOG_DEBUG
            LogLevel.Information => 4, // ANDROID_LOG_INFO
            LogLevel.Warning => 5,     // ANDROID_LOG_WARN
            LogLevel.Error => 6,       // ANDROID_LOG_ERROR
            LogLevel.Critical => 7,    // ANDROID_LOG_FATAL
            _ => 4,
        };

        // A null or empty category leaves the message without a prefix; otherwise it reads
        // "[Category] message".
        var message = string.IsNullOrEmpty(record.Category)
            ? record.Message
            : $"[{record.Category}] {record.Message}";

        if (record.Exception is not null)
            message += $"\n{record.Exception}";

        // Catching here also covers a failed native library load, for example when liblog is
        // missing.
        try
        {
            // The message goes in as a "%s" argument and never as the format string, so any '%' in
            // the text is printed literally.
            AndroidLogPrint(priority, Tag, "%s", message);
        }
        catch
        {
            // A failing log write must never take down the calling thread.
        }
    }

    public void Flush()
    {
        // android_log writes are synchronous; no explicit flush necessary.
    }

    public void Dispose()
    {
        // Nothing to release.
    }

    /// <summary>
    /// Direct DllImport bound to Android's <c>__android_log_print</c>.
    /// </summary>
    [DllImport("log", EntryPoint = "__android_log_print", ExactSpelling = true)]
    internal static extern int AndroidLogPrint(int priority, byte* tag, byte* fmt, byte* message);

    /// <summary>
    /// The string form that <see cref="Emit"/> calls; each string is passed as UTF-8.
    /// </summary>
    [LibraryImport("log", EntryPoint = "__android_log_print", StringMarshalling = StringMarshalling.Utf8)]
    internal static partial int AndroidLogPrint(int priority, string tag, string fmt, string message);
}
