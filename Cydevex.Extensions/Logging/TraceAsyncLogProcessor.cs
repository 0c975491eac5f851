/*
 * Each posted entry becomes one line on the Trace listeners, and the entry goes back to its pool.
 * Disposing flushes the listeners.
 */
#define TRACE
using System.Diagnostics;
using ZLogger;

namespace Cydevex.Extensions.Logging;

/// <summary>Writes each entry to <see cref="Trace"/>.</summary>
public sealed class TraceAsyncLogProcessor : IAsyncLogProcessor
{
    public void Post(IZLoggerEntry log) => Trace.WriteLine(LogEntryText.Take(log));

    public ValueTask DisposeAsync()
    {
        Trace.Flush();
        return ValueTask.CompletedTask;
    }
}
