using System.Buffers;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using ZLogger;

namespace Cydevex.Extensions.Logging.Formatter;

/// <summary>
/// Writes each entry as one CSV row (RFC 4180 quoting) with the columns of <see cref="GetHeader"/>.
/// Payload holds the context passed with the message as JSON, empty when there is none. The detail
/// columns stay empty unless <see cref="PrintDetail"/> was called.
/// </summary>
public sealed class CsvLogFormatter : IZLoggerFormatter
{
    private static readonly string[] Columns =
        ["Timestamp", "Level", "Category", "Message", "Payload", "Exception", "ThreadId", "ThreadName", "MemberName", "FilePath", "LineNumber"];

    private static readonly string?[] NoDetail = new string?[5];

    // Non-ASCII text, such as Japanese paths, stays readable in the payload.
    private static readonly JsonSerializerOptions PayloadOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>ZLogger ends each row with a line break.</summary>
    public bool WithLineBreak => true;

    internal bool IsDetail { get; private set; }

    /// <summary>Fills the detail columns (thread, calling member, source file and line).</summary>
    public void PrintDetail() => IsDetail = true;

    /// <summary>Writes the header row and a line break in UTF-8.</summary>
    public static void GetHeader(IBufferWriter<byte> writer)
    {
        WriteRow(writer, Columns);
        Encoding.UTF8.GetBytes(Environment.NewLine, writer);
    }

    public void FormatLogEntry(IBufferWriter<byte> writer, IZLoggerEntry entry)
    {
        var info = entry.LogInfo;
        string?[] detail = IsDetail
            ?
            [
                info.ThreadInfo.ThreadId.ToString(CultureInfo.InvariantCulture),
                info.ThreadInfo.ThreadName,
                info.MemberName,
                info.FilePath,
                info.LineNumber > 0 ? info.LineNumber.ToString(CultureInfo.InvariantCulture) : null,
            ]
            : NoDetail;
        WriteRow(writer,
        [
            info.Timestamp.Local.ToString("yyyy-MM-dd HH:mm:ss.fffzzz", CultureInfo.InvariantCulture),
            info.LogLevel.ToString(),
            info.Category.Name,
            entry.ToString(),
            info.Context is { } context ? JsonSerializer.Serialize(context, PayloadOptions) : null,
            info.Exception?.ToString(),
            .. detail,
        ]);
    }

    private static void WriteRow(IBufferWriter<byte> writer, IEnumerable<string?> fields)
    {
        var first = true;
        foreach (var field in fields)
        {
            if (!first)
            {
                Encoding.UTF8.GetBytes(",", writer);
            }
            first = false;
            Encoding.UTF8.GetBytes(Quote(field ?? string.Empty), writer);
        }
    }

    private static string Quote(string field) =>
        field.AsSpan().IndexOfAny(",\"\r\n") < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
}
