/*
 * Turns each posted ZLogger entry into one line on the calling thread, which also returns the
 * entry to its pool, and writes it to the debug output. Disposing only flushes.
 */
#define DEBUG // keep the Debug calls in release builds too
using System.Diagnostics;
using ZLogger;

namespace Cydevex.Extensions.Logging;

/// <summary>Writes each entry to <see cref="Debug"/>.</summary>
public sealed class DebugAsyncLogProcessor : IAsyncLogProcessor
{
    public void Post(IZLoggerEntry log) => Debug.WriteLine(LogEntryText.Take(log));

    public ValueTask DisposeAsync()
    {
        Debug.Flush();
        return ValueTask.CompletedTask;
    }
}
