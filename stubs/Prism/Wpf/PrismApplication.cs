// Stand-in for Prism (Prism.DryIoc: PrismApplication).
using System.Windows;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.DryIoc")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.DryIoc;

public abstract class PrismApplication : Application
{
    private IContainerExtension _containerExtension = null!;
    private IModuleCatalog _moduleCatalog = null!;

    public IContainerProvider Container => _containerExtension;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        ConfigureViewModelLocator();
        Initialize();
        OnInitialized();
    }

    /// <summary>View models are created by the container.</summary>
    protected virtual void ConfigureViewModelLocator() =>
        ViewModelLocationProvider.SetDefaultViewModelFactory(type => Container.Resolve(type));

    protected virtual void Initialize()
    {
        _containerExtension = CreateContainerExtension();
        _moduleCatalog = CreateModuleCatalog();
        RegisterRequiredTypes(_containerExtension);
        ConfigureModuleCatalog(_moduleCatalog);
        // Gets a new, empty mappings object, unlike Prism, which resolves the container's
        // mappings.
        ConfigureRegionAdapterMappings(new RegionAdapterMappings());
        ConfigureDefaultRegionBehaviors(new RegionBehaviorFactory());
        RegisterFrameworkExceptionTypes();
        var shell = CreateShell();
        if (shell != null)
        {
            // The shell's view model is not auto-wired here, unlike Prism, which wires it before
            // setting the region manager.
            RegionManager.SetRegionManager(shell, Container.Resolve<IRegionManager>());
            InitializeShell(shell);
        }
        InitializeModules();
    }

    protected abstract IContainerExtension CreateContainerExtension();

    protected abstract IModuleCatalog CreateModuleCatalog();

    protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterInstance(_moduleCatalog);
        containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
    }

    protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
    {
    }

    /// <summary>
    /// Maps no adapters, unlike Prism's base method, which maps ContentControl, ItemsControl and
    /// Selector to their default adapters.
    /// </summary>
    protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
    {
    }

    protected virtual void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
    {
    }

    protected virtual void RegisterFrameworkExceptionTypes()
    {
    }

    protected abstract Window CreateShell();

    /// <summary>The shell becomes the main window.</summary>
    protected virtual void InitializeShell(Window shell) => MainWindow = shell;

    protected virtual void InitializeModules() => new ModuleManager(_moduleCatalog, _containerExtension).Run();

    protected virtual void OnInitialized() => MainWindow?.Show();
}
