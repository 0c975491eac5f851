using System.Diagnostics;
using Cydevex.Extensions.IO;

namespace Cydevex.Extensions.Windows;

public static class Explorer
{
    /// <summary>
    /// Opens the file with the program the shell associates with it.
    /// </summary>
    public static void OpenFile(FilePath file)
    {
        using var process = Process.Start(new ProcessStartInfo(file.FullPath!) { UseShellExecute = true });
    }
}
