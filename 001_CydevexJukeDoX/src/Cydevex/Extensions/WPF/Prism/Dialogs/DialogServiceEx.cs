using System.Windows;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Cydevex.Extensions.WPF.Prism.Dialogs;

/// <summary>
/// Shows the view registered under a dialog name (RegisterDialog) in a window of its own, with the
/// view model the locator finds for it.
/// </summary>
public sealed class DialogServiceEx(IContainerExtension containerExtension) : IDialogServiceEx
{
    private readonly Dictionary<string, Window> _openWindows = [];

    public void ShowOrActivate(string name, IDialogParameters? parameters, Action<IDialogResult>? callback)
    {
        if (_openWindows.TryGetValue(name, out var open))
        {
            open.Activate();
            return;
        }

        var content = (FrameworkElement)containerExtension.Resolve(typeof(object), name);
        ViewModelLocationProvider.AutoWireViewModelChanged(content, (view, viewModel) => ((FrameworkElement)view).DataContext = viewModel);

        var window = new Window();
        DialogWindow.Join(window, content, (IDialogAware)content.DataContext, parameters, callback);
        window.Closed += (_, _) => _openWindows.Remove(name);
        _openWindows[name] = window;
        window.Show();
    }
}
