using System;
using System.Runtime.InteropServices;
using GarnoVik.Core.Diagnostics;

namespace GarnoVik.Android;

/// <summary>
/// Android logging sink that directs log records to the native Android Logcat system via <c>@log</c>'s <c>__android_log_print</c>.
/// </summary>
public sealed partial class AndroidLogSink : ILogSink, IDisposable
{
}
