// Stand-in for Prism (Prism.Core: module initialisation).
using System.Reflection;
using Prism.Ioc;

namespace Prism.Modularity;

/// <summary>Initialises every WhenAvailable module of a catalog, each once, its dependencies first.</summary>
public sealed class ModuleManager(IModuleCatalog catalog, IContainerExtension container)
{
    private readonly HashSet<string> _initialized = [];

    public void Run()
    {
        catalog.Initialize();
        foreach (var module in catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToArray())
        {
            Initialize(module);
        }
    }

    private void Initialize(ModuleInfo info)
    {
        // Marked before its dependencies run, so a dependency cycle ends instead of recursing forever.
        if (!_initialized.Add(info.ModuleName))
        {
            return;
        }
        foreach (var name in info.DependsOn)
        {
            Initialize(catalog.Modules.FirstOrDefault(m => m.ModuleName == name)
                       ?? throw new InvalidOperationException($"Module {info.ModuleName} depends on {name}, which the catalog does not hold."));
        }
        var type = FindType(info.ModuleType)
                   ?? throw new InvalidOperationException($"Module type {info.ModuleType} of {info.ModuleName} was not found.");
        var module = (IModule)container.Resolve(type);
        module.RegisterTypes(container);
        module.OnInitialized(container);
    }

    /// <summary>Also finds types of assemblies loaded from a plug-in folder, which Type.GetType may not.</summary>
    private static Type? FindType(string typeName)
    {
        if (Type.GetType(typeName) is { } type)
        {
            return type;
        }
        var fullName = typeName.Split(',')[0].Trim();
        var found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).OfType<Type>().ToArray();
        return found.FirstOrDefault(t => t.AssemblyQualifiedName == typeName) ?? found.FirstOrDefault();
    }
}
