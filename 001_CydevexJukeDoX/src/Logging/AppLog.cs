/*
 * Builds the application's ZLogger logging setup from two switches and then deletes older log
 * files. Initialize picks one of four mode methods. Each mode creates a LoggerFactory, registers
 * it with LogManager, and logs which mode started. PrepareLogFile and PrepareDesktopLogFile run
 * inside the builder, so each dated CSV file exists with a header row before a file provider
 * writes to it. CleanOldLog runs last, through a logger from the finished factory, and keeps the
 * five most recently created files in the Logs folder.
 */
using Microsoft.Extensions.Logging;
using Cydevex.Extensions.IO;
using Cydevex.Extensions.Logging;
using Cydevex.Extensions.Logging.Formatter;
using Cydevex.Extensions.Logging.LogBuffer;
using Cydevex.Extensions.Location;
using ZLogger;
using ZLogger.Providers;

namespace Cydevex.JukeDoX.Logging;

static class AppLog
{
    public static ILoggerFactory Initialize(bool debug, bool isForceDebug)
    {
        // The two flags select the mode: debug and force give FullDebugMode, debug alone
        // DebugMode, force alone ForceMode, and neither NormalMode.
        var loggerFactory =
            debug switch
            {
                true => isForceDebug switch // -debugオプションあり
                {
                    true => FullDebugMode(), // -forceオプションあり
                    false => DebugMode() // -forceオプションなし
                },
                false => isForceDebug switch // -debugオプションなし
                {
                    true => ForceMode(), // -forceオプションあり
                    false => NormalMode() // -forceオプションなし
                }
            };

        var logger = loggerFactory.CreateLogger("AppLog");
        logger.OnInformation()?.ZLogInformation($"ロギング初期化完了");

        // Cleanup runs after the factory is built, so today's log file has already been created
        // and is counted among the files that are kept or deleted.
        CleanOldLog(logger);

        return loggerFactory;
    }

    public static ILoggerFactory FullDebugMode()
    {
        var loggerFactory =
            LoggerFactory.Create(
                builder =>
                {
                    // Every mode clears the default providers first, so only the providers added
                    // here receive output.
                    builder.ClearProviders();

                    // ログ出力最低レベル
                    builder.SetMinimumLevel(LogLevel.Trace);
                    // ファイルログ
                    builder.AddZLoggerFile(PrepareLogFile(), options =>
                    {
                        options.UseCsvFormatter(f =>
                        {
                            f.PrintDetail();
                        });
                    }); // 出力言語とロガークラス判別用の情報が含まれる
                    // デスクトップログ
                    builder.AddZLoggerFile(PrepareDesktopLogFile(), options =>
                    {
                        options.UseCsvFormatter(f =>
                        {
                            f.PrintDetail();
                        });
                    }); // 出力言語とロガークラス判別用の情報が含まれる
                    builder.AddZLoggerLogProcessor(new DebugAsyncLogProcessor());

                    // バッファログ
                    builder.AddBuffered();
                });
        // The factory is handed to LogManager before being returned, so later loggers obtained
        // through LogManager use this configuration.
        LogManager.SetLoggerFactory(loggerFactory);
        var logger = loggerFactory.CreateLogger("AppLog");
        logger.OnInformation()?.ZLogInformation($"フルデバッグモードでロギングが初期化されました。");
        return loggerFactory;
    }

    public static ILoggerFactory DebugMode()
    {
        var loggerFactory =
            LoggerFactory.Create(
                builder =>
                {
                    // ログ出力最低レベル
                    builder.ClearProviders();
                    builder.SetMinimumLevel(LogLevel.Trace);
                    // ファイルログ
                    builder.AddZLoggerFile(PrepareLogFile(), options =>
                    {
                        options.UseCsvFormatter(f =>
                        {
                            f.PrintDetail();
                        });
                    }); // 出力言語とロガークラス判別用の情報が含まれる
                    // デスクトップログ
                    builder.AddZLoggerFile(PrepareDesktopLogFile(), options =>
                    {
                        options.UseCsvFormatter(f =>
                        {
                            f.PrintDetail();
                        });
                    }); // 出力言語とロガークラス判別用の情報が含まれる
                    builder.AddZLoggerLogProcessor(new DebugAsyncLogProcessor());

                    // バッファログ
                    builder.AddBuffered();
                });
        LogManager.SetLoggerFactory(loggerFactory);
        var logger = loggerFactory.CreateLogger("AppLog");
        logger.OnInformation()?.ZLogInformation($"デバッグモードでロギングが初期化されました。");
        return loggerFactory;
    }

    public static ILoggerFactory ForceMode()
    {
        var loggerFactory =
            LoggerFactory.Create(
                builder =>
                {
                    // ログ出力最低レベル
                    builder.ClearProviders();
                    builder.SetMinimumLevel(LogLevel.Trace);
                    // ファイルログ
                    builder.AddZLoggerFile(PrepareLogFile(), options =>
                    {
                        // In this mode the application-local file is written without the detailed
                        // formatter options, while the second file below still gets them.
                        options.UseCsvFormatter(null);
                    });
                    // デスクトップログ
                    builder.AddZLoggerFile(PrepareDesktopLogFile(), options =>
                    {
                        options.UseCsvFormatter(f =>
                        {
                            f.PrintDetail();
                        });
                    }); // 出力言語とロガークラス判別用の情報が含まれる
                    builder.AddZLoggerLogProcessor(new TraceAsyncLogProcessor());

                    // バッファログ
                    builder.AddBuffered();
                });
        LogManager.SetLoggerFactory(loggerFactory);
        var logger = loggerFactory.CreateLogger("AppLog");
        logger.OnInformation()?.ZLogInformation($"強制デバッグモードでロギングが初期化されました。");
        return loggerFactory;
    }

    public static ILoggerFactory NormalMode()
    {
        var loggerFactory =
            LoggerFactory.Create(
                builder =>
                {
                    // ログ出力最低レベル
                    builder.ClearProviders();
                    // Normal mode is the only one that drops Trace and Debug entries, writes just
                    // the application-local file, and adds no async log processor.
                    builder.SetMinimumLevel(LogLevel.Information);
                    // ファイルログ
                    builder.AddZLoggerFile(PrepareLogFile(), options =>
                    {
                        options.UseCsvFormatter(null);
                    });

                    // バッファログ
                    builder.AddBuffered();
                });
        LogManager.SetLoggerFactory(loggerFactory);
        var logger = loggerFactory.CreateLogger("AppLog");
        logger.OnInformation()?.ZLogInformation($"通常モードでロギングが初期化されました。");
        return loggerFactory;
    }

    /// <summary>
    /// Returns the path of today's CSV log under the application-local Logs folder, for example a
    /// name such as 20240105.log.csv built from the yyyyMMdd local date. A new file gets its header
    /// written first.
    /// </summary>
    private static string PrepareLogFile()
    {
        var logDir = Directories.UserAppLocal.GetSubDirectory("Logs").EnsureExists();
        var logFile = logDir.GetFile($"{DateTimeOffset.Now.LocalDateTime:yyyyMMdd}.log.csv");

        logFile.EnsureParentDirectoryExists();
        // The header is written only when the file does not exist yet, so a second start on the
        // same day appends to the existing file without repeating the header.
        if (logFile.NotExists())
        {
            var writer = new System.Buffers.ArrayBufferWriter<byte>();
            CsvLogFormatter.GetHeader(writer);

            // The stream is closed at the end of this block, before the path is returned and
            // handed to the file provider.
            using var stream = new FileStream(logFile.GetWritePathOrThrow(), FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
            stream.Write(writer.WrittenSpan);
            writer.Clear();
        }
        return logFile.GetWritePathOrThrow();
    }

    /// <summary>
    /// Same steps as PrepareLogFile, but in the Directories.UserDesktop folder with a prefixed
    /// name. Only the debug and force modes call it.
    /// </summary>
    private static string PrepareDesktopLogFile()
    {
        var logDir = Directories.UserDesktop;
        var logFile = logDir.GetFile($"JukeDoX4-{DateTimeOffset.Now.LocalDateTime:yyyyMMdd}.log.csv");

        logFile.EnsureParentDirectoryExists();
        if (logFile.NotExists())
        {
            var writer = new System.Buffers.ArrayBufferWriter<byte>();
            CsvLogFormatter.GetHeader(writer);

            using var stream = new FileStream(logFile.GetWritePathOrThrow(), FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
            stream.Write(writer.WrittenSpan);
            writer.Clear();
        }
        return logFile.GetWritePathOrThrow();
    }

    /// <summary>
    /// Keeps the newest five files in the Logs folder and deletes the rest, oldest first.
    /// </summary>
    private static void CleanOldLog(ILogger logger)
    {
        logger.OnInformation()?.ZLogInformation($"古いログファイルを削除開始。");
        var logDir = Directories.UserAppLocal.GetSubDirectory("Logs").EnsureExists();

        // Files are ordered by creation time ascending, so the oldest come first and the files to
        // delete form the front of the array.
        string[] logFiles = logDir.EnumerateFiles("*", SearchOption.TopDirectoryOnly)
            .Select(x => x.FullPath).OfType<string>().OrderBy(x => File.GetCreationTime(x)).ToArray();

        logger.OnInformation()?.ZLogInformation($"ログファイル一覧。", logFiles);

        int keepCount = 5;

        if (logFiles.Length <= keepCount) // 削除対象なしの場合はスルー
        {
            logger.OnInformation()?.ZLogInformation($"ログを削除をキャンセル。ログファイルの個数が５個以下。");
            return;
        }

        // The loop deletes the first Length minus five entries. For example, with 8 files it
        // deletes indices 0, 1 and 2 and keeps the 5 newest.
        for (int i = 0; i < logFiles.Length - keepCount; i++)
        {
            var deleteFile = logFiles[i];
            logger.OnInformation()?.ZLogInformation($"ログファイル{deleteFile}を削除。");
            // The existence check skips a file that has already disappeared since it was listed.
            if (File.Exists(deleteFile))
            {
                File.Delete(deleteFile);
            }
        }
    }
}
