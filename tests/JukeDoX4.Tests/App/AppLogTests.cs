/*
 * Checks that AppLog.Initialize writes a daily CSV log with one header, fills the shared buffer
 * and prunes old log files. Every test starts from a deleted Logs folder and ends by resetting
 * LogManager to the null factory.
 */
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Logging;
using Cydevex.JukeDoX.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using ZLogger;
using LogBufferShared = Cydevex.Extensions.Logging.LogBuffer.LogBuffer;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class AppLogTests : IDisposable
{
    private readonly string _logs = Path.Combine(Directories.UserAppLocal, "Logs");

    public AppLogTests()
    {
        if (Directory.Exists(_logs)) Directory.Delete(_logs, true);
    }

    public void Dispose() => LogManager.SetLoggerFactory(NullLoggerFactory.Instance);

    [Fact]
    public void NormalModeWritesDailyCsvAndBuffer()
    {
        var marker = Guid.NewGuid().ToString("N");
        // The first run creates today's file and the second appends to it, so Assert.Single below
        // proves the header is not written again.
        AppLog.Initialize(false, false).Dispose();
        using (var factory = AppLog.Initialize(false, false))
        {
            LogManager.CreateLogger("Test").ZLogInformation($"marker {marker}");
        }

        var file = Path.Combine(_logs, $"{DateTime.Now:yyyyMMdd}.log.csv");
        var lines = File.ReadAllLines(file);
        var header = lines[0];
        Assert.Single(lines, header);
        Assert.Contains(lines, l => l.Contains(marker));
        Assert.Contains(LogBufferShared.Shared.Collection, e => e.Message.Contains(marker) && e.Level == LogLevel.Information);
    }

    [Fact]
    public void KeepsFiveNewestOfEightLogs()
    {
        Directory.CreateDirectory(_logs);
        var old = Enumerable.Range(0, 7).Select(i => Path.Combine(_logs, $"old{i}.log.csv")).ToArray();
        for (var i = 0; i < old.Length; i++)
        {
            File.WriteAllText(old[i], "");
            // Creation times run from 20 days ago (old0) to 14 days ago (old6).
            File.SetCreationTime(old[i], DateTime.Now.AddDays(i - 20));
        }

        AppLog.Initialize(false, false).Dispose();

        var kept = Directory.GetFiles(_logs).Select(f => Path.GetFileName(f)).Order().ToArray();
        // With today's file there are eight logs; the five kept are today's and the four newest,
        // old3 to old6.
        Assert.Equal(new[] { $"{DateTime.Now:yyyyMMdd}.log.csv", "old3.log.csv", "old4.log.csv", "old5.log.csv", "old6.log.csv" }, kept);
    }
}
