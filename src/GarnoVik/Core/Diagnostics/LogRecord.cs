namespace GarnoVik.Core.Diagnostics;

/// <summary>One log entry as the router hands it to each sink.</summary>
public readonly record struct LogRecord(LogLevel Level, string? Category, string Message, Exception? Exception);
