/*
 * Writes log entries as CSV rows to a stream on a background task. Post queues each entry into an
 * unbounded channel that many threads may write to. A single loop, started by the constructor,
 * reads the entries one at a time, writes seven columns per row and flushes after every row.
 * DisposeAsync completes the channel, waits for that loop to drain what is already queued, then
 * disposes the stream.
 */
using System.Buffers;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using CsvHelper;
using Cysharp.Text;
using Microsoft.Extensions.Logging;
using ZLogger;


namespace Cydevex.JukeDoX.Logging.Csv;

public class CsvAsyncLogProcessor : IAsyncLogProcessor
{
    /// <summary>
    /// Owned by this processor: the write loop's writers wrap it, and DisposeAsync disposes it
    /// after the loop ends.
    /// </summary>
    readonly Stream _stream;

    readonly CancellationTokenSource _cancellationTokenSource;
    readonly Channel<IZLoggerEntry> _channel;
    readonly ZLoggerOptions _options;
    readonly Task _writeLoop;

    public CsvAsyncLogProcessor(Stream stream, ZLoggerOptions options)
    {
        _stream = stream;
        _options = options;
        _cancellationTokenSource = new CancellationTokenSource();

        // create unbounded channel
        this._channel = Channel.CreateUnbounded<IZLoggerEntry>(
            new UnboundedChannelOptions
            {
                AllowSynchronousContinuations = false,
                SingleWriter = false,
                SingleReader = true,
            });

        // The loop starts immediately, so the header check against the stream position runs before
        // any entry is posted.
        this._writeLoop = Task.Run(WriteLoop);
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            // Completing the writer first lets WaitToReadAsync return false only after every
            // queued entry has been read, which ends the loop normally.
            _channel.Writer.Complete();
            _cancellationTokenSource.Cancel();
            await _writeLoop.ConfigureAwait(false); // wait for drain
            await _stream.DisposeAsync();
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Post(IZLoggerEntry log) => _channel.Writer.TryWrite(log);

    async Task WriteLoop()
    {
        // StreamWriter emits the UTF-8 byte order mark only when the stream is at position 0, so
        // appending to an existing file adds no mark mid-file.
        await using var writer = new StreamWriter(_stream, new UTF8Encoding(true));
        await using var csv = new CsvWriter(writer, new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
        {
            HasHeaderRecord = false,
        });

        var reader = this._channel.Reader;
        // With the append-mode stream from the provider, position 0 means a new or empty file, so
        // the header row is written only once per file.
        if (_stream.Position == 0)
        {
            csv.WriteField("CategoryName");
            csv.WriteField("LogLevel");
            csv.WriteField("EventId");
            csv.WriteField("EventIdName");
            csv.WriteField("Message");
            csv.WriteField("Payload");
            csv.WriteField("Exception");
            await csv.NextRecordAsync();
            await writer.FlushAsync();
        }

        try
        {
            // reading asynchronously waits until data is available or the channel is closed
            // hot path: use ConfigureAwait(false)
            while (await reader.WaitToReadAsync().ConfigureAwait(false))
            {
                // wait for data availability or closed
                try
                {
                    if (reader.TryRead(out var entry))
                    {
                        await WriteEntry(csv, entry, writer);
                        // Hands the entry back to ZLogger once its fields have been written, so it
                        // must not be used after this call.
                        entry.Return();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
        finally
        {
            await writer.FlushAsync();
        }
    }

    private async Task WriteEntry(CsvWriter csv, IZLoggerEntry entry, StreamWriter writer)
    {
        try
        {
            csv.WriteField(entry.LogInfo.CategoryName);
            csv.WriteField(entry.LogInfo.LogLevel.ToString());
            csv.WriteField(entry.LogInfo.EventId.Id);
            csv.WriteField(entry.LogInfo.EventId.Name ?? "");
            csv.WriteField(entry.FormatToString(_options));
            // The options come from the provider with ReferenceHandler.Preserve, so payloads with
            // cycles serialize using reference metadata instead of failing.
            csv.WriteField(entry.GetPayload() != null ? JsonSerializer.Serialize(entry.GetPayload(), _options.JsonSerializerOptions) : "");
            if (entry.LogInfo.Exception != null)
            {
                using var sb = ZString.CreateUtf8StringBuilder();
                _options.ExceptionFormatter(sb, entry.LogInfo.Exception);
                csv.WriteField(sb.ToString());
            }
            else
            {
                csv.WriteField("");
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
        finally
        {
            // Runs even when a field throws, so a failing entry still ends its row rather than
            // running into the next one.
            await csv.NextRecordAsync();
            await writer.FlushAsync();
        }
    }
}
