using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Cydevex.Extensions.Windows;

/// <summary>
/// Holds a named mutex so that only one process of the application runs.
/// </summary>
public sealed class SingleApp : IDisposable
{
    private const int SwRestore = 9;

    private readonly Mutex _mutex;

    public SingleApp(string mutexName)
    {
        _mutex = new Mutex(true, mutexName, out var createdNew);
        AlreadyRunning = !createdNew;
    }

    /// <summary>
    /// true when another process already owns the mutex.
    /// </summary>
    public bool AlreadyRunning { get; }

    /// <summary>
    /// Restores the main window of the other process with this process's name if it is minimized, and
    /// brings it forward.
    /// </summary>
    public static void WakeupWindow()
    {
        using var current = Process.GetCurrentProcess();
        var other = Process.GetProcessesByName(current.ProcessName)
            .FirstOrDefault(p => p.Id != current.Id && p.MainWindowHandle != IntPtr.Zero);
        if (other is null) return;

        if (IsIconic(other.MainWindowHandle)) ShowWindow(other.MainWindowHandle, SwRestore);
        SetForegroundWindow(other.MainWindowHandle);
    }

    public void Dispose()
    {
        if (!AlreadyRunning) _mutex.ReleaseMutex();
        _mutex.Dispose();
    }

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr hWnd);
}
