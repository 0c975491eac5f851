/*
 * Every logger it creates ignores its category and appends to the same LogBuffer. Disposing the
 * provider sets a flag that makes all of its loggers report disabled and drop new entries. Entries
 * already in the buffer stay.
 */
using Microsoft.Extensions.Logging;

namespace Cydevex.Extensions.Logging.LogBuffer;

/// <summary>Loggers that add each entry to a <see cref="LogBuffer"/> until the provider is disposed.</summary>
internal sealed class BufferedLoggerProvider(LogBuffer buffer) : ILoggerProvider
{
    private readonly LogBuffer _buffer = buffer;
    private volatile bool _disposed;

    public ILogger CreateLogger(string categoryName) => new BufferedLogger(this);

    public void Dispose() => _disposed = true;

    private sealed class BufferedLogger(BufferedLoggerProvider provider) : ILogger
    {
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            var message = formatter(state, exception);
            // A logged exception is added on a new line after the formatted message, as the
            // exception's ToString text.
            provider._buffer.Add(new BufferedLogEntry(logLevel, exception is null ? message : message + Environment.NewLine + exception));
        }

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && !provider._disposed;

        /// <summary>
        /// Scopes are not supported and are not recorded in the buffer.
        /// </summary>
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
    }
}
