/*
 * Adds a provider that writes into the shared LogBuffer. Each call adds another provider, so
 * calling this twice buffers every entry twice.
 */
using Microsoft.Extensions.Logging;

namespace Cydevex.Extensions.Logging.LogBuffer;

public static class LogBufferLoggingBuilderExtensions
{
    /// <summary>Sends every entry to <see cref="LogBuffer.Shared"/>.</summary>
    public static ILoggingBuilder AddBuffered(this ILoggingBuilder builder) =>
        builder.AddProvider(new BufferedLoggerProvider(LogBuffer.Shared));
}
