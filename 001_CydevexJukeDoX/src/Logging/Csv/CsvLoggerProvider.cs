/*
 * Opens the log file and creates the processor that all loggers from this provider share. Each
 * ILogger forwards its entries to that one processor, and Dispose blocks until the processor has
 * drained its queue and closed the file.
 */
using System.IO;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Cydevex.Extensions.IO;
using ZLogger;

namespace Cydevex.JukeDoX.Logging.Csv;

public sealed class CsvLoggerProvider : ILoggerProvider
{
    private readonly CsvAsyncLogProcessor _logProcessor;

    public CsvLoggerProvider(string filePath, string? optionName, IOptionsMonitor<ZLoggerOptions> options)
    {
        filePath.AsFilePath().EnsureParentDirectoryExists();

        // Without a name, the default options are used, which AddCsv binds to logging configuration.
        var zoption = options.Get(optionName);
        // This changes the options instance held by the monitor, so other users of the same named
        // options see Preserve too.
        zoption.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.Preserve;

        _logProcessor = new CsvAsyncLogProcessor(
            new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, bufferSize: 1),
            zoption);
    }

    public ILogger CreateLogger(string categoryName)
    {
        return new AsyncProcessZLogger(categoryName, _logProcessor);
    }

    public void Dispose()
    {
        // Blocks the caller until queued entries are written and the file is closed.
        this._logProcessor.DisposeAsync().AsTask().Wait();
    }
}
