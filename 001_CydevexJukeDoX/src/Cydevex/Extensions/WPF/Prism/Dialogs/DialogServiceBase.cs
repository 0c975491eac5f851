using System.Windows;
using Prism.Ioc;
using Prism.Services.Dialogs;

namespace Cydevex.Extensions.WPF.Prism.Dialogs;

/// <summary>
/// Base of the services that build a <typeparamref name="TView"/> dialog with a view model they make
/// themselves.
/// </summary>
public abstract class DialogServiceBase<TView, TViewModel>(IContainerExtension containerExtension)
    where TView : FrameworkElement
    where TViewModel : IDialogAware
{
    private Window? _openWindow;

    protected IContainerExtension ContainerExtension { get; } = containerExtension;

    protected Window CreateDialogWindow() => new();

    protected TView CreateDialogContent() => (TView)ContainerExtension.Resolve(typeof(TView));

    /// <summary>
    /// Puts the content and its view model into the window (see <see cref="DialogWindow.Join"/>) and
    /// remembers the window until it closes.
    /// </summary>
    protected void Initialize(Window window, TView content, TViewModel viewModel)
    {
        DialogWindow.Join(window, content, viewModel, null, null);
        _openWindow = window;
        window.Closed += (_, _) =>
        {
            if (_openWindow == window) _openWindow = null;
        };
    }

    /// <summary>
    /// Activates the window this service opened last, if it is still open.
    /// </summary>
    /// <returns>true when such a window exists.</returns>
    protected bool TryActivateExistsWindow()
    {
        if (_openWindow is null) return false;
        _openWindow.Activate();
        return true;
    }
}
