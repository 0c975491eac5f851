using System.Windows;
using Prism.Services.Dialogs;

namespace Cydevex.Extensions.WPF.Prism.Dialogs;

/// <summary>
/// Joins a dialog view model to the window that shows it.
/// </summary>
internal static class DialogWindow
{
    /// <summary>
    /// The window takes the view model's Title, closes on RequestClose and asks CanCloseDialog before
    /// closing. Once closed, the view model hears OnDialogClosed, the callback gets the last requested
    /// result (None when the user closed the window) and a disposable view model is disposed.
    /// </summary>
    public static void Join(Window window, FrameworkElement content, IDialogAware viewModel,
        IDialogParameters? parameters, Action<IDialogResult>? callback)
    {
        IDialogResult result = new DialogResult(ButtonResult.None);
        void OnRequestClose(IDialogResult r)
        {
            result = r;
            window.Close();
        }

        content.DataContext = viewModel;
        window.Content = content;
        window.Title = viewModel.Title;
        viewModel.RequestClose += OnRequestClose;
        window.Loaded += (_, _) => viewModel.OnDialogOpened(parameters ?? new DialogParameters());
        window.Closing += (_, e) => e.Cancel = !viewModel.CanCloseDialog();
        window.Closed += (_, _) =>
        {
            viewModel.RequestClose -= OnRequestClose;
            viewModel.OnDialogClosed();
            callback?.Invoke(result);
            (viewModel as IDisposable)?.Dispose();
        };
    }
}
