namespace GarnoVik.Core.Diagnostics;

/// <summary>
/// Sends each record to every sink whose <see cref="ILogSink.MinimumLevel"/> it reaches.
/// </summary>
/// <param name="minimumLevel">A floor for every sink; null leaves each sink's own level alone.</param>
/// <param name="maxMessageLength">Longer messages are cut to this many characters.</param>
public sealed class LogRouter(LogLevel? minimumLevel, int maxMessageLength)
{
    private readonly List<(ILogSink Sink, bool Filtered)> _sinks = [];

    /// <summary>
    /// Adds a sink; when <paramref name="filterByLevel"/> is false it receives every record
    /// that passes the router's own floor, whatever its minimum level.
    /// </summary>
    public LogRouter AddSink(ILogSink sink, bool filterByLevel)
    {
        _sinks.Add((sink, filterByLevel));
        return this;
    }

    public void Information(string category, string message) => Log(LogLevel.Information, category, message, null);

    public void Warning(string category, string message, Exception? exception = null) =>
        Log(LogLevel.Warning, category, message, exception);

    public void Error(string category, string message, Exception? exception) => Log(LogLevel.Error, category, message, exception);

    private void Log(LogLevel level, string category, string message, Exception? exception)
    {
        if (level < minimumLevel) return;
        if (message.Length > maxMessageLength) message = message[..maxMessageLength];
        var record = new LogRecord(level, category, message, exception);
        foreach (var (sink, filtered) in _sinks)
        {
            if (!filtered || level >= sink.MinimumLevel) sink.Emit(record);
        }
    }
}
