// Stand-in for Prism (Prism.Wpf: Prism.Services.Dialogs types), which no registry here serves.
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

public interface IDialogParameters
{
    void Add(string key, object value);
    bool TryGetValue<T>(string key, out T? value);
}

public class DialogParameters : IDialogParameters
{
    private readonly Dictionary<string, object> _values = [];

    public void Add(string key, object value) => _values.Add(key, value);

    public bool TryGetValue<T>(string key, out T? value)
    {
        var found = _values.TryGetValue(key, out var v) && v is T;
        value = found ? (T)v! : default;
        return found;
    }
}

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
    IDialogParameters Parameters { get; }
}

public class DialogResult(ButtonResult result, IDialogParameters? parameters = null) : IDialogResult
{
    public ButtonResult Result { get; } = result;
    public IDialogParameters Parameters { get; } = parameters ?? new DialogParameters();
}
