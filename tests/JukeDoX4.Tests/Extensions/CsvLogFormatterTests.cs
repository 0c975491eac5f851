/*
 * Checks that a ZLogger CSV row is one line with the header's field count and that it quotes the
 * message and payload.
 */
using System.Buffers;
using System.Text;
using Cydevex.Extensions.Logging.Formatter;
using Microsoft.Extensions.Logging;
using Xunit;
using ZLogger;

namespace JukeDoX4.Tests.Extensions;

public sealed class CsvLogFormatterTests
{
    [Fact]
    public void RowHasTheHeaderColumnsAndQuotesTheMessageAndPayload()
    {
        var header = new ArrayBufferWriter<byte>();
        CsvLogFormatter.GetHeader(header);
        var stream = new MemoryStream();
        // Disposing the factory flushes the entry to the stream before the stream is read.
        using (var factory = LoggerFactory.Create(b => b.AddZLoggerStream(stream, o => o.UseCsvFormatter(f => f.PrintDetail()))))
        {
            factory.CreateLogger("Csv").ZLogInformation($"a, \"b\"", new { Path = "c" });
        }

        var headerLine = Encoding.UTF8.GetString(header.WrittenSpan).TrimEnd();
        var row = Encoding.UTF8.GetString(stream.ToArray()).TrimEnd();
        Assert.DoesNotContain('\n', row);
        Assert.Equal(CountFields(headerLine), CountFields(row));
        // Quotes inside a field are doubled, so a, "b" is written as "a, ""b""" and the payload
        // object as quoted JSON.
        Assert.Contains(",\"a, \"\"b\"\"\",\"{\"\"Path\"\":\"\"c\"\"}\",", row);
    }

    private static int CountFields(string line)
    {
        var (count, quoted) = (1, false);
        foreach (var c in line)
        {
            // Doubled quotes toggle twice and leave the state unchanged, so "a, ""b""" counts as
            // one field.
            if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) count++;
        }
        return count;
    }
}
