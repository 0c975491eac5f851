/*
 * Opens the log dialog registered as "LogView" through the injected dialog service, with no
 * parameters and no callback. If the dialog is already open, ShowOrActivate is called instead of
 * opening a second one.
 */
using Cydevex.Extensions.WPF.Prism.Dialogs;

namespace Cydevex.JukeDoX.Logging;

/// <summary>
/// ダイアログサービス。
/// </summary>
public sealed class LogViewDialogService
{
    readonly IDialogServiceEx _dialogService;

    public LogViewDialogService(IDialogServiceEx dialogService)
    {
        _dialogService = dialogService;
    }

    /// <summary>
    /// ダイアログ表示する。
    /// </summary>
    public void ShowDialog()
    {
        _dialogService.ShowOrActivate("LogView", null, null);
    }
}
