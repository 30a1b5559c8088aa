namespace GarnoVik.Core.Diagnostics;

/// <summary>A destination for log records.</summary>
public interface ILogSink
{
    /// <summary>Records below this level are not sent to the sink.</summary>
    LogLevel MinimumLevel { get; }

    void Emit(in LogRecord record);
}
