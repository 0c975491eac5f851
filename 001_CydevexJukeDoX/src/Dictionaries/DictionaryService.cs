/*
 * Opens the dictionary dialog and keeps the list of dictionary descriptors in step with the
 * product grade. Each ShowDictionary overload funnels into ShowDialog, which resets the shared
 * DictionaryEditorContext, seeds it with the word and reading to edit, opens the voice and
 * translation data stores if they are registered, and builds a new view model. Closing the window
 * disposes those stores, removes the dictionary region and clears the context again, so the next
 * opening starts empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Extensions.Primitives;
using Prism.Ioc;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.Extensions.Authentication;
using Cydevex.Extensions.Collections;
using Cydevex.Extensions.DataStore;
using Cydevex.Extensions.Linq;
using Cydevex.Extensions.WPF.Prism.Dialogs;
using Cydevex.Extensions.WPF.Prism.Ioc;
using Cydevex.JukeDoX.Dictionary;
using Cydevex.JukeDoX4.Authentication;
using Cydevex.JukeDoX4.Authentication.Types;
using Cydevex.SourceGenerators.Disposable;

namespace Cydevex.JukeDoX.Dictionaries;

[Disposable("_d")]
public sealed partial class DictionaryService:DialogServiceBase<CompositeDictionary,CompositeDictionaryViewModel>,IDictionaryService
{
  public DictionaryService(IProductGradeProvider<Grade> productGradeProvider, IContainerExtension containerExtension,
    DictionaryEditorContext dictionaryEditorContext) : base(containerExtension)
    {
      _dictionaryEditorContext = dictionaryEditorContext;

      // Resolves all registered descriptors anew on each call, so a grade change can yield a
      // different set, sorted by ascending Priority.
      IEnumerable<IDictionaryDescriptor> SortedDescriptors() =>
        containerExtension.Resolve<IEnumerable<IDictionaryDescriptor>>()
          .OrderBy(x=>x.Priority).ToReadOnlyList();

      // Pairwise emits only from the second grade value on, so the first list comes from the
      // explicit initial value; each later grade change re-resolves the descriptors.
      DictionaryDescriptors       = productGradeProvider.ProductGrade.Pairwise().Select(d=>SortedDescriptors().ToArray())
        .ToReadOnlyReactivePropertySlim(SortedDescriptors().ToArray()).AddTo(_d);
  }

  private readonly DictionaryEditorContext _dictionaryEditorContext;

  [IgnoreDataMember] private readonly CompositeDisposable _d = new();

  public ReadOnlyReactivePropertySlim<IDictionaryDescriptor[]> DictionaryDescriptors { get; }

  public void ShowDictionary(DictionaryType dictionaryType)
  {
    // Takes the first descriptor of that type; if none matches, null is passed and the dialog
    // opens on its first item.
    var descriptor = DictionaryDescriptors.Value.FirstOrDefault(x => x.DictionaryType == dictionaryType);
    ShowDialog(null, null, descriptor);
  }

  public void ShowDictionary(StringSegment? parameter, string? readingHint)
      {
        // A missing segment becomes a null word, so with no reading hint either, the editor fields
        // stay empty.
        ShowDialog(parameter.HasValue?parameter.Value.Value:null, readingHint,null);
      }

  public void ShowDictionary(string? parameter, string? readingHint,IDictionaryDescriptor descriptor)
  {
    ShowDialog(parameter, readingHint,descriptor);
  }


  private void ShowDialog(string? word, string? reading,IDictionaryDescriptor? descriptor)
  {
    var regionManager = ContainerExtension.Resolve<IRegionManager>();

    var window  = CreateDialogWindow();
    var content = CreateDialogContent();
    // Clears values left from an earlier opening before seeding, since the context instance is
    // shared across openings.
    _dictionaryEditorContext.Word.Value                       = "";
    _dictionaryEditorContext.Reading.Value                    = "";
    _dictionaryEditorContext.VoiceDictionaryDataProvider.Value = null;
    _dictionaryEditorContext.TranslationDictionaryDataProvider.Value = null;

    // Word and reading are set together: if only one is given, the other becomes an empty string.
    if (word != null || reading != null)
    {
      _dictionaryEditorContext.Word.Value    = word ?? "";
      _dictionaryEditorContext.Reading.Value = reading ?? "";
    }


    var voiceDescriptor = ContainerExtension.TryResolve<VoiceDictionaryDataSourceDescriptor>();
    var translationDescriptor = ContainerExtension.TryResolve<TranslationDictionaryDataSourceDescriptor>();

    var disposable = new CompositeDisposable();

    // A store is opened only if its descriptor is registered; the opened handle goes into the
    // local disposable so closing the window releases it, and Current is what the editors work
    // with.
    _dictionaryEditorContext.VoiceDictionaryDataProvider.Value = voiceDescriptor?.DataStoreProvider.Open(true).AddTo(disposable).Current;
    _dictionaryEditorContext.TranslationDictionaryDataProvider.Value = translationDescriptor?.DataStoreProvider.Open(true).AddTo(disposable).Current;

    var vm = new CompositeDictionaryViewModel(regionManager, DictionaryDescriptors.Value, _dictionaryEditorContext);

    
    Initialize(window,content,vm);
    // Attaches the resolved region manager to the window so regions declared in the dialog's XAML
    // register with it.
    RegionManager.SetRegionManager(window,regionManager);
      
    window.Loaded += (_, _) =>
    {
      // Deferred to Loaded so the region exists before the first navigation request is made.
      vm.NavigateInit(descriptor);
    };

    window.Closed += (o, eventArgs) =>
    {
      disposable.Dispose();
      // Removing the region lets the next dialog register a region of the same name on this region
      // manager.
      regionManager.Regions.Remove("DictionaryRegion");

      _dictionaryEditorContext.Word.Value                        = "";
      _dictionaryEditorContext.Reading.Value                     = "";
      _dictionaryEditorContext.VoiceDictionaryDataProvider.Value = null;
      _dictionaryEditorContext.TranslationDictionaryDataProvider.Value = null;

    };

    window.Owner = null;
    // Blocks until the window is closed.
    window.ShowDialog();

  }

}
