using Prism.Services.Dialogs;

namespace Cydevex.Extensions.WPF.Prism.Dialogs;

/// <summary>
/// Shows dialogs registered by name, one window per name.
/// </summary>
public interface IDialogServiceEx
{
    /// <summary>
    /// Shows the dialog registered under <paramref name="name"/>, or activates its window when it is already open.
    /// </summary>
    void ShowOrActivate(string name, IDialogParameters? parameters, Action<IDialogResult>? callback);
}
