using System.Collections.ObjectModel;

namespace Cydevex.Extensions.Logging.LogBuffer;

/// <summary>The log entries kept in memory for the log window; one shared instance.</summary>
public sealed class LogBuffer
{
    private readonly Lock _gate = new();

    private LogBuffer()
    {
    }

    public static LogBuffer Shared { get; } = new();

    public ObservableCollection<BufferedLogEntry> Collection { get; } = [];

    internal void Add(BufferedLogEntry entry)
    {
        lock (_gate)
        {
            Collection.Add(entry);
        }
    }
}
