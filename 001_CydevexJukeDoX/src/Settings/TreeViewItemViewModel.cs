/*
 * Node of the settings tree. It holds a header, an optional navigation target and child nodes, and
 * turns selection into navigation of "SettingRegion". Selected and the subscriptions on it are
 * collected in _d for disposal.
 */
using System.Reactive.Disposables;
using System.Runtime.Serialization;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Prism.Regions;
using Cydevex.SourceGenerators.Disposable;

namespace Cydevex.JukeDoX.Settings;

[Disposable("_d")]
public sealed partial class TreeViewItemViewModel
{
    private readonly IRegionManager _regionManager;

    [IgnoreDataMember] private readonly CompositeDisposable _d = [];
    
    public TreeViewItemViewModel(string name, string? navigateTarget, IRegionManager regionManager, IReadOnlyList<TreeViewItemViewModel>? items = null)
    {
        Header = name;
        NavigateTarget = navigateTarget;
        _regionManager = regionManager;
        Items = items ?? []; 

        Selected = new ReactivePropertySlim<bool>().AddTo(_d);
        // A node built by name is shown only when it has at least one child.
        Show = new ReactivePropertySlim<bool>(Items.Any());

        // Selecting a node navigates; deselecting it does nothing.
        Selected.Subscribe(obj =>
        {
            if (obj) Navigate();
        }).AddTo(_d);
    }

    public TreeViewItemViewModel(SettingViewDescriptor descriptor, IRegionManager regionManager, IReadOnlyList<TreeViewItemViewModel>? items = null)
    {
        Header = descriptor.Name;
        NavigateTarget = descriptor.NavigateTarget;
        _regionManager = regionManager;
        Items = items ?? []; 

        Selected = new ReactivePropertySlim<bool>().AddTo(_d);
        // A descriptor node's visibility follows the descriptor's availability property rather
        // than a fixed value.
        Show = descriptor.Availability.Available;

        Selected.Subscribe(obj =>
        {
            if (obj) Navigate();
        }).AddTo(_d);
    }

    public string Header { get; }

    public ReactivePropertySlim<bool> Selected { get; }

    public IReadOnlyList<TreeViewItemViewModel> Items { get; }
    
    public IReadOnlyReactiveProperty<bool> Show { get; }

    public string? NavigateTarget { get; }
    
    /// <summary>
    /// Opens this node's own page when it has a target and is shown; otherwise it passes the
    /// request to the first shown child, recursively. For example, a group with hidden child A and
    /// shown child B (target "X") navigates to "X". With no shown child, nothing happens.
    /// </summary>
    public void Navigate()
    {
        if (NavigateTarget is not null && Show.Value)
        {
            _regionManager.RequestNavigate("SettingRegion", NavigateTarget);
            return;
        }
        
        var item = Items.FirstOrDefault(x => x.Show.Value);
        item?.Navigate();
    }
}
