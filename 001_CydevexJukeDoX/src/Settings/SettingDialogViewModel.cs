/*
 * Prism dialog view model holding the root nodes of the settings tree and a title. Closing is
 * always allowed, and the open and close callbacks do nothing.
 */
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Cydevex.Extensions.IO;
using Prism.Mvvm;

namespace Cydevex.JukeDoX.Settings;

public sealed class SettingDialogViewModel : BindableBase, IDialogAware
{
  public SettingDialogViewModel(IReadOnlyList<TreeViewItemViewModel> items)
  {
    Items = items;
  }

  public IReadOnlyList<TreeViewItemViewModel> Items { get; }
  
  public event Action<IDialogResult>? RequestClose;

  public bool CanCloseDialog()
  {
    return true;
  }

  public void OnDialogClosed()
  {
  }

  public void OnDialogOpened(IDialogParameters parameters)
  {
  }
  
  public string Title => "設定ダイアログ";

  /// <summary>
  /// Raises RequestClose with the given result for whoever subscribed to it.
  /// </summary>
  private void OnRequestClose(IDialogResult obj)
  {
    RequestClose?.Invoke(obj);
  }
}
