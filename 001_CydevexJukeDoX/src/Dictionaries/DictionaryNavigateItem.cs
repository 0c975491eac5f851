/*
 * Pairs one dictionary descriptor with a command that asks the region manager to show that
 * descriptor's page, by its NavigateName, in the region named DictionaryRegion. Name forwards to
 * the descriptor for display, and the command and its subscription are held in _d.
 */
using System.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.Extensions.Logging;
using Cydevex.JukeDoX.Dictionary;
using Cydevex.SourceGenerators.Disposable;
using Cydevex.SourceGenerators.Logging;

namespace Cydevex.JukeDoX.Dictionaries;

[Disposable("_d")]
[Logging("StaticLogger", "_logger")]
public sealed partial class DictionaryNavigateItem
{
  public DictionaryNavigateItem(IRegionManager regionManager,IDictionaryDescriptor descriptor)
    {
      RegionManager = regionManager;
      Descriptor = descriptor;
      Navigate = new ReactiveCommand().WithSubscribe(() =>
      {
        // The region name must match the one DictionaryService removes when the dialog closes.
        regionManager.RequestNavigate("DictionaryRegion", descriptor.NavigateName);
      },disposable=>disposable.AddTo(_d)).AddTo(_d);
    }

  [IgnoreDataMember]
  private static readonly ILogger StaticLogger = LogManager.CreateLogger(nameof(DictionaryNavigateItem));

  [IgnoreDataMember]
  private readonly ILogger<DictionaryNavigateItem> _logger = LogManager.CreateLogger<DictionaryNavigateItem>();

  [IgnoreDataMember] private readonly System.Reactive.Disposables.CompositeDisposable _d = new();

  public IRegionManager             RegionManager { get; }
  public IDictionaryDescriptor      Descriptor    { get; }
  public string                     Name          => Descriptor.Name;

  public ReactiveCommand Navigate { get; }
}
