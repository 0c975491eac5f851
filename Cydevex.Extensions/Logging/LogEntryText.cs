using ZLogger;

namespace Cydevex.Extensions.Logging;

internal static class LogEntryText
{
    /// <summary>One readable line (plus the exception, if any) for an entry; returns the entry to its pool.</summary>
    public static string Take(IZLoggerEntry entry)
    {
        try
        {
            var info = entry.LogInfo;
            var text = $"{info.Timestamp.Local:yyyy-MM-dd HH:mm:ss.fff} [{info.LogLevel}] {info.Category.Name}: {entry}";
            return info.Exception is null ? text : text + Environment.NewLine + info.Exception;
        }
        finally
        {
            entry.Return();
        }
    }
}
