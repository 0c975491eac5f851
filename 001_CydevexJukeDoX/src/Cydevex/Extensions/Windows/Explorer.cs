using System.ComponentModel;
using System.Diagnostics;
using Cydevex.Extensions.IO;
using Cydevex.Extensions.Logging;
using Microsoft.Extensions.Logging;
using ZLogger;

namespace Cydevex.Extensions.Windows;

public static class Explorer
{
    private static readonly ILogger StaticLogger = LogManager.CreateLogger(nameof(Explorer));

    /// <summary>
    /// Opens the file with the program the shell associates with it. A missing file, or one no program
    /// opens, is logged and left unopened.
    /// </summary>
    public static void OpenFile(FilePath file)
    {
        try
        {
            using var process = Process.Start(new ProcessStartInfo(file.FullPath!) { UseShellExecute = true });
        }
        catch (Win32Exception e)
        {
            StaticLogger.OnError()?.ZLogError(e, $"ファイルを開けませんでした。{file.FullPath}");
        }
    }
}
