/*
 * View model for the dictionary dialog: it turns each dictionary descriptor into a navigation
 * item, ordered by ascending Priority, and navigates the dictionary region whenever the selection
 * changes. NavigateInit picks the starting page once the window has loaded, and the ChildClose
 * command closes the dialog with an OK result. The item list, selection, command and subscriptions
 * are all added to _d and are released together when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.Extensions.Collections;
using Cydevex.Extensions.Logging;
using Cydevex.JukeDoX.Dictionary;
using Cydevex.SourceGenerators.Disposable;
using Cydevex.SourceGenerators.Logging;

namespace Cydevex.JukeDoX.Dictionaries;

[Disposable("_d")]
[Logging("StaticLogger", "_logger")]
public sealed partial class CompositeDictionaryViewModel : BindableBase, IDialogAware
{
  private readonly DictionaryEditorContext _dictionaryEditorContext;

  public CompositeDictionaryViewModel(IRegionManager regionManager,IReadOnlyList<IDictionaryDescriptor> descriptors,DictionaryEditorContext dictionaryEditorContext)
    {
      _dictionaryEditorContext = dictionaryEditorContext;
      // The list built with ToDisposableReadOnlyList is added to _d, tying the items' lifetime to
      // this view model.
      Items = descriptors
        .OrderBy(x=>x.Priority)
        .Select(x=>new DictionaryNavigateItem(regionManager,x))
        .ToDisposableReadOnlyList().AddTo(_d);
      
      SelectedItem = new ReactivePropertySlim<DictionaryNavigateItem?>().AddTo(_d);

      ChildClose = new ReactiveCommand().WithSubscribe(() =>
      {
        OnRequestClose(new DialogResult(ButtonResult.OK));

      }, x=>x.AddTo(_d)).AddTo(_d);

      // Subscribed after Items exist; OnSelected ignores null, so an empty selection navigates
      // nowhere.
      SelectedItem.Subscribe(OnSelected).AddTo(_d);
    }

  [IgnoreDataMember]
  private static readonly ILogger StaticLogger = LogManager.CreateLogger(nameof(CompositeDictionaryViewModel));

  [IgnoreDataMember]
  private readonly ILogger<CompositeDictionaryViewModel> _logger = LogManager.CreateLogger<CompositeDictionaryViewModel>();

  [IgnoreDataMember] private readonly System.Reactive.Disposables.CompositeDisposable _d = new();

  public string Title { get; } = "音声合成辞書";

  public IReadOnlyList<DictionaryNavigateItem> Items { get; }

  public ReactivePropertySlim<DictionaryNavigateItem?>       SelectedItem { get; }

  public ReactiveCommand ChildClose       { get; }


  private void OnSelected(DictionaryNavigateItem? obj)
  {
    if (obj!=null)
      obj.Navigate.Execute();
  }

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

  public event Action<IDialogResult>? RequestClose;

  private void OnRequestClose(IDialogResult obj)
  {
    RequestClose?.Invoke(obj);
  }

  public void NavigateInit(IDictionaryDescriptor? dictionaryDescriptor)
  {
    // Falls back to the first item when the descriptor is null or not among Items; for example,
    // with A (Priority 1) and B (Priority 2) and an unknown descriptor, A is chosen. With no items
    // at all, the selection is left unchanged.
    var desc = Items.FirstOrDefault(x => x.Descriptor.Equals(dictionaryDescriptor)) ?? Items.FirstOrDefault();

    if (desc != null)
    {
      // Setting the value reaches OnSelected, which runs the chosen item's Navigate command.
      SelectedItem.Value = desc;
    }
  }
}
