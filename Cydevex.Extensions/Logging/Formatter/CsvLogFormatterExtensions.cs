using ZLogger;

namespace Cydevex.Extensions.Logging.Formatter;

public static class CsvLogFormatterExtensions
{
    /// <summary>Formats entries with a <see cref="CsvLogFormatter"/>, configured once by <paramref name="configure"/>.</summary>
    public static ZLoggerOptions UseCsvFormatter(this ZLoggerOptions options, Action<CsvLogFormatter>? configure)
    {
        var formatter = new CsvLogFormatter();
        configure?.Invoke(formatter);
        if (formatter.IsDetail)
        {
            // The thread columns need ZLogger to record the thread of each entry.
            options.CaptureThreadInfo = true;
        }
        return options.UseFormatter(() => formatter);
    }
}
