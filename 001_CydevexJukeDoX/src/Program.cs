/*
 * Entry point that sets up encodings, culture and logging, stops early when another instance is
 * already running, and otherwise runs the WPF application until it exits. The logger is created
 * before the single-instance check, so the early-exit path is logged too. The factory and mutex
 * stay alive until Main returns.
 */
using System.Text;
using Cydevex.Extensions;
using Cydevex.Extensions.Diagnostics;
using Cydevex.Extensions.Logging;
using Cydevex.Extensions.Share;
using Cydevex.Extensions.Windows;
using Cydevex.Extensions.WPF;
using Cydevex.JukeDoX.Logging;
using Cydevex.JukeDoX.Settings;
using ZLogger;

namespace Cydevex.JukeDoX;

internal static class Program
{
  [STAThread]
  public static void Main(string[] args)
  {
    // Makes legacy code-page encodings available to Encoding.GetEncoding, because .NET Core does
    // not include them by default.
    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    AppContext.SetSwitch("Switch.System.Windows.Controls.Text.UseAdornerForTextboxSelectionRendering", false);
    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");

    // ロガー初期化
    using var factory = AppLog.Initialize(Build.IsDebug, DebugKey.IsDebug);
    var logger = LogManager.CreateLogger(nameof(Program));
    logger.OnInformation()?.ZLogInformation($"JukeDoX4 Version {ApplicationInfo.MainAssemblyVersion} 起動",
      new {Path = ApplicationInfo.Exe, ApplicationInfo.MainAssemblyVersion});

    using var mutex = new SingleApp("Cydevex_JukeDoX4_Mutex");
    if (mutex.AlreadyRunning)
    {
      logger.OnInformation()?.ZLogInformation($"すでにJukeDoX4が起動しているため、そちらのウィンドウをアクティブにして終了します。");
      SingleApp.WakeupWindow();
      return;
    }

    try
    {
      var app = new App(factory);
      app.InitializeComponent();
      app.Run();

      logger.OnInformation()?.ZLogInformation($"JukeDoX4 Version {ApplicationInfo.MainAssemblyVersion} 終了",
        new {Path = ApplicationInfo.Exe, ApplicationInfo.MainAssemblyVersion});
    }
    catch (Exception ex)
    {
      // Exceptions that escape the application end up here; they are logged as critical and Main
      // then returns normally.
      logger.OnCritical()?.ZLogCritical(ex, $"発生したエラーは処理されませんでした。");
    }
  }
}
