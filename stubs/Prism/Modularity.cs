// Stand-in for Prism (Prism.Core: Prism.Modularity).
using System.Collections.ObjectModel;
using Prism.Ioc;

namespace Prism.Modularity;

public interface IModule
{
    void RegisterTypes(IContainerRegistry containerRegistry);
    void OnInitialized(IContainerProvider containerProvider);
}

public interface IModuleCatalog
{
    IEnumerable<ModuleInfo> Modules { get; }

    /// <summary>Loads the catalog's modules; later calls do nothing.</summary>
    void Initialize();
}

public class ModuleCatalog : IModuleCatalog
{
    private bool _loaded;

    public Collection<ModuleInfo> Items { get; } = [];

    public IEnumerable<ModuleInfo> Modules => Items;

    /// <summary>
    /// Later calls return at once, unlike Prism, which checks for duplicate names and for missing
    /// or cyclic dependencies on every call; this stub never checks them.
    /// </summary>
    public void Initialize()
    {
        if (_loaded)
        {
            return;
        }
        _loaded = true;
        InnerLoad();
    }

    /// <summary>Fills <see cref="Items"/>. This catalog's items are added by hand, so it loads nothing.</summary>
    protected virtual void InnerLoad()
    {
    }
}

public enum InitializationMode
{
    WhenAvailable,
    OnDemand,
}

public class ModuleInfo
{
    public ModuleInfo(Type moduleType) : this(moduleType.Name, moduleType.AssemblyQualifiedName!)
    {
    }

    public ModuleInfo(string name, string typeName)
    {
        ModuleName = name;
        ModuleType = typeName;
    }

    public string ModuleName { get; set; }

    /// <summary>Assembly-qualified name of the module type.</summary>
    public string ModuleType { get; set; }

    public InitializationMode InitializationMode { get; set; } = InitializationMode.WhenAvailable;

    public string? Ref { get; set; }

    /// <summary>Names of the modules initialised before this one.</summary>
    public Collection<string> DependsOn { get; } = [];
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ModuleAttribute : Attribute
{
    public string? ModuleName { get; set; }
    public bool OnDemand { get; set; }
    public bool StartupLoaded { get; set; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class ModuleDependencyAttribute(string moduleName) : Attribute
{
    public string ModuleName { get; } = moduleName;
}

public static class CollectionExtensions
{
    public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
        return collection;
    }
}
