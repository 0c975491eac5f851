using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Cydevex.Extensions.Logging;

/// <summary>
/// The process-wide logger factory. Loggers it hands out forward to whichever factory is current
/// when they log, so loggers made before <see cref="SetLoggerFactory"/> still reach it.
/// </summary>
public static class LogManager
{
    private static ILoggerFactory _loggerFactory = NullLoggerFactory.Instance;

    public static ILoggerFactory LoggerFactory => Volatile.Read(ref _loggerFactory);

    public static void SetLoggerFactory(ILoggerFactory loggerFactory)
    {
        ArgumentNullException.ThrowIfNull(loggerFactory);
        Volatile.Write(ref _loggerFactory, loggerFactory);
    }

    public static ILogger CreateLogger(string categoryName) => new ForwardingLogger(categoryName);

    public static ILogger<T> CreateLogger<T>() => new ForwardingLogger<T>();
}
