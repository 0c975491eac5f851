/*
 * View model for the log dialog. It exposes the entries of the injected LogBuffer as a read-only
 * reactive collection for binding. It implements Prism's IDialogAware with no state of its own,
 * and always allows closing. Subscriptions created in the constructor go into _d, which Dispose
 * releases.
 */
using System.Collections.ObjectModel;
using Reactive.Bindings.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using System.Reactive.Disposables;
using Cydevex.Extensions.WPF.Collection;
using Microsoft.Win32;
using System.Reactive.Linq;
using Cydevex.Extensions.WPF;
using Cydevex.Extensions.Logging.LogBuffer;
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Logging;
using ZLogger;

namespace Cydevex.JukeDoX.Logging;

/// <summary>
/// ログ表示ダイアログのビューモデル。
/// </summary>
[Cydevex.SourceGenerators.Disposable.Disposable("_d")]
public sealed partial class LogViewModel : ObservableObject, IDialogAware, IDisposable
{
    /// <summary>
    /// 破棄対象をまとめるオブジェクト。
    /// </summary>
    [System.Runtime.Serialization.IgnoreDataMember]
    readonly CompositeDisposable _d = new CompositeDisposable();

    /// <summary>
    /// ダイアログタイトル
    /// </summary>
    public string Title { get; } = "ログ";

    /// <summary>
    /// ログエントリ。
    /// </summary>
    public ReadOnlyReactiveCollection<BufferedLogEntry> LogEntries { get; }

    public LogViewModel(LogBuffer logBuffer)
    {
        // The buffer collection is wrapped as a read-only reactive collection and passed through
        // MakeSafeBindable. The wrapper is added to _d, so disposing the view model also releases
        // it.
        LogEntries = logBuffer.Collection
            .ToReadOnlyReactiveCollection()
            .MakeSafeBindable()
            .AddTo(_d);
    }

    /// <inheritdoc/>
    public bool CanCloseDialog()
    {
        return true;
    }

    /// <inheritdoc/>
    public void OnDialogClosed()
    {
    }

    /// <inheritdoc/>
    public void OnDialogOpened(IDialogParameters parameters)
    {
    }


    /// <inheritdoc/>
    public event Action<IDialogResult>? RequestClose;

    private void OnRequestClose(IDialogResult obj)
    {
        RequestClose?.Invoke(obj);
    }

    #region IDispose Support
    [System.Runtime.Serialization.IgnoreDataMember]
    bool disposedValue;
    /// <summary>
    /// disposedValue makes repeated calls harmless. The finalizer passes false, so _d is disposed
    /// only on an explicit Dispose call.
    /// </summary>
    void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                _d.Dispose();
            }

            disposedValue = true;
        }
    }

    ~LogViewModel()
    {
        Dispose(false);
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        System.GC.SuppressFinalize(this);
    }
    #endregion
}
