using System;
using System.Runtime.InteropServices;
using GarnoVik.Core.Diagnostics;

namespace GarnoVik.Android;

/// <summary>
/// Android logging sink that directs log records to the native Android Logcat system via <c>@log</c>'s <c>__android_log_print</c>.
/// </summary>
public sealed partial class AndroidLogSink : ILogSink, IDisposable
{
    private const string Tag = "GarnoVik";

    /// <summary>
    /// Every level from Debug up is forwarded to logcat.
    /// </summary>
    public LogLevel MinimumLevel => LogLevel.Debug;

    public void Emit(in LogRecord record)
    {
        // Android priority mapping:
        // ANDROID_LOG_VERBOSE = 2, ANDROID_LOG_DEBUG = 3, ANDROID_LOG_INFO = 4, ANDROID_LOG_WARN = 5, ANDROID_LOG_ERROR = 6, ANDROID_LOG_FATAL = 7
        int priority = record.Level switch
        {
            LogLevel.Trace => 2,       // VERBOSE
            LogLevel.Debug => 3,       // DEBUG
            LogLevel.Information => 4, // INFO
            LogLevel.Warning => 5,     // WARN
            LogLevel.Error => 6,       // ERROR
            LogLevel.Critical => 7,    // FATAL
            _ => 4
        };

        var category = string.IsNullOrEmpty(record.Category) ? record.Message : $"[{record.Category}] {record.Message}";
        if (record.Exception is not null)
        {
            // The exception text is appended to the message so the stack trace appears in the same
            // logcat entry.
            category += $"\n{record.Exception}";
        }

        // Android logcat native format: "%s"
        // We call it with a safe managed-to-native string wrapper
        try
        {
            // Passing the text through "%s" keeps any percent signs in the message from being read
            // as format specifiers.
            AndroidLogPrint(priority, Tag, "%s", category);
        }
        catch
        {
            // Logging failures are ignored
        }
    }

    public void Flush()
    {
    }

    public void Dispose()
    {
    }
}
