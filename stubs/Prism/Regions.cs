// Stand-in for Prism (Prism.Wpf: Prism.Regions, the part that needs no WPF).
using Prism.Ioc;

namespace Prism.Regions;

public interface IRegionManager
{
    IRegionCollection Regions { get; }

    void RequestNavigate(string regionName, string target);

    /// <summary>A new, empty region manager for a window whose region names may repeat another's.</summary>
    IRegionManager CreateRegionManager();
}

public interface IRegionCollection
{
    bool ContainsRegionWithName(string regionName);
    IRegion this[string regionName] { get; }
    bool Remove(string regionName);
    void Add(IRegion region);
}

public interface IRegion
{
    string Name { get; }
    object? GetView(string viewName);
    void Add(object view, string viewName);
    object? ActiveView { get; }
    void Activate(object view);
}

/// <summary>Views by name, one of them active.</summary>
public class Region(string name) : IRegion
{
    private readonly Dictionary<string, object> _views = [];

    public string Name => name;

    public object? ActiveView { get; private set; }

    /// <summary>Raised with the new active view.</summary>
    public event Action<object>? ActiveViewChanged;

    public object? GetView(string viewName) => _views.GetValueOrDefault(viewName);

    public void Add(object view, string viewName) => _views.Add(viewName, view);

    public void Activate(object view)
    {
        if (ReferenceEquals(ActiveView, view))
        {
            return;
        }
        ActiveView = view;
        ActiveViewChanged?.Invoke(view);
    }
}

public class RegionCollection : IRegionCollection
{
    private readonly Dictionary<string, IRegion> _regions = [];

    public IRegion this[string regionName] =>
        _regions.TryGetValue(regionName, out var region) ? region : throw new KeyNotFoundException($"No region named {regionName}.");

    public bool ContainsRegionWithName(string regionName) => _regions.ContainsKey(regionName);

    public bool Remove(string regionName) => _regions.Remove(regionName);

    /// <summary>Throws when a region of the same name is already there.</summary>
    public void Add(IRegion region)
    {
        if (!_regions.TryAdd(region.Name, region))
        {
            throw new ArgumentException($"A region named {region.Name} already exists.", nameof(region));
        }
    }
}

public partial class RegionManager(IContainerProvider container) : IRegionManager
{
    public IRegionCollection Regions { get; } = new RegionCollection();

    /// <summary>Does nothing when the region does not exist (yet).</summary>
    public void RequestNavigate(string regionName, string target)
    {
        if (!Regions.ContainsRegionWithName(regionName))
        {
            return;
        }
        var region = Regions[regionName];
        var view = region.GetView(target);
        if (view == null)
        {
            view = container.Resolve(typeof(object), target);
            AutoWireViewModel(view);
            region.Add(view, target);
        }
        region.Activate(view);
    }

    public IRegionManager CreateRegionManager() => new RegionManager(container);

    /// <summary>Gives the view its view model (WPF part).</summary>
    static partial void AutoWireViewModel(object view);
}

/// <summary>Regions here are ContentControls only: no adapters.</summary>
public class RegionAdapterMappings;

public interface IRegionBehaviorFactory;

/// <summary>Default region behaviours; regions here have none.</summary>
public class RegionBehaviorFactory : IRegionBehaviorFactory;
