namespace GarnoVik.Core.Diagnostics;

/// <summary>Severity of a log record, from the most verbose to the most severe.</summary>
public enum LogLevel
{
    Trace,
    Debug,
    Information,
    Warning,
    Error,
    Critical
}
