/*
 * Builds a flat, ordered list of setting pages for a quick-settings panel and navigates a Prism
 * region to the chosen page. The navigation service walks the descriptor tree depth first. It
 * keeps entries that have a navigation target and are flagged for the panel, then sorts them by
 * view group and then by order. The view model exposes that list and passes each SelectionChanged
 * value to Navigate. A null selection opens the first listed page only while the region exists and
 * has no active view.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using Prism.Mvvm;
using Prism.Regions;
using Reactive.Bindings.Extensions;
using Cydevex.Extensions.Linq;

namespace Cydevex.JukeDoX.Main
{
    public sealed class FastSettingNavigationService
    {
        private readonly IRegionManager _regionManager;

        private string Region { get; } = "FastSettingContentRegion";

        public FastSettingNavigationService(IReadOnlyList<SettingViewDescriptor> settingViewDescriptors,
            IRegionManager regionManager)
        {
            _regionManager = regionManager;
            // A null SubItems is treated as a leaf. Sorting happens after flattening, so a nested
            // page's position depends only on ViewGroup and Order, not on its depth.
            Items = settingViewDescriptors
                .DepthFirstEnumerate(x => x.SubItems ?? Enumerable.Empty<SettingViewDescriptor>())
                .Where(x => x.NavigateTarget != null && x.ShowInFastSetting)
                .OrderBy(x => x.ViewGroup)
                .ThenBy(x => x.Order)
                .ToReadOnlyList();
        }

        public IReadOnlyList<SettingViewDescriptor> Items { get; set; }

        public void Navigate(SettingViewDescriptor descriptor)
        {
            // When the region is missing or already shows a view, control falls through to the
            // check below, so a null descriptor then does nothing.
            if (_regionManager.Regions.ContainsRegionWithName(Region))
            {
                if (_regionManager.Regions[Region].ActiveView is null)
                {
                    var first = descriptor ?? Items.FirstOrDefault();
                    if (first is not null)
                    {
                        _regionManager.RequestNavigate(Region, first.NavigateTarget);
                        return;
                    }
                }
            }

            if (descriptor is not null)
            {
                _regionManager.RequestNavigate(Region, descriptor.NavigateTarget);
            }
        }
    }

    [SourceGenerators.Disposable.Disposable("_d")]
    public sealed partial class FastSettingViewModel : BindableBase
    {
        private readonly FastSettingNavigationService _navigationService;
        [IgnoreDataMember()] private readonly CompositeDisposable _d = new CompositeDisposable();

        public FastSettingViewModel(FastSettingNavigationService navigationService)
        {
            _navigationService = navigationService;
            Items = navigationService.Items;
            SelectionChanged = new Reactive.Bindings.ReactiveCommand<SettingViewDescriptor>()
                .AddTo(_d);
            SelectionChanged.Subscribe(descriptor => { _navigationService.Navigate(descriptor); });
        }

        public IReadOnlyList<SettingViewDescriptor> Items { get; }

        public Reactive.Bindings.ReactiveCommand<SettingViewDescriptor> SelectionChanged { get; }
    }
}
