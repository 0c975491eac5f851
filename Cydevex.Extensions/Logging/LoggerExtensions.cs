/*
 * Each method calls IsEnabled once and returns the logger or null. With a null-conditional call,
 * this skips building the message arguments when the level is off.
 */
using Microsoft.Extensions.Logging;

namespace Cydevex.Extensions.Logging;

/// <summary>Give the logger when the level is enabled, else null, for <c>logger.OnDebug()?.ZLogDebug(...)</c>.</summary>
public static class LoggerExtensions
{
    public static ILogger? OnDebug(this ILogger logger) => When(logger, LogLevel.Debug);

    public static ILogger? OnInformation(this ILogger logger) => When(logger, LogLevel.Information);

    public static ILogger? OnError(this ILogger logger) => When(logger, LogLevel.Error);

    public static ILogger? OnCritical(this ILogger logger) => When(logger, LogLevel.Critical);

    private static ILogger? When(ILogger logger, LogLevel level) => logger.IsEnabled(level) ? logger : null;
}
