// Stand-in for Prism (Prism.Wpf: Prism.Services.Dialogs types).
namespace Prism.Services.Dialogs;

/// <summary>A dialog's view model: title, close veto, open/close hooks, and the request to close.</summary>
public interface IDialogAware
{
    string Title { get; }
    bool CanCloseDialog();
    void OnDialogClosed();
    void OnDialogOpened(IDialogParameters parameters);
    event Action<IDialogResult>? RequestClose;
}

public interface IDialogParameters;

public class DialogParameters : IDialogParameters;

public enum ButtonResult
{
    None,
    OK,
    Cancel,
    Abort,
    Retry,
    Ignore,
    Yes,
    No,
}

public interface IDialogResult
{
    ButtonResult Result { get; }
}

public class DialogResult(ButtonResult result) : IDialogResult
{
    public ButtonResult Result { get; } = result;
}
