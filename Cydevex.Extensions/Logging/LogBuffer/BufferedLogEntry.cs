using Microsoft.Extensions.Logging;

namespace Cydevex.Extensions.Logging.LogBuffer;

/// <summary>One buffered log entry: its level and formatted message.</summary>
public sealed record BufferedLogEntry(LogLevel Level, string Message);
