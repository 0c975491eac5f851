/*
 * Builds a DryIoc container and wraps it as Prism's IContainerExtension, so tests resolve services
 * as the app does; RecordingRegionManager stores navigation requests instead of navigating.
 */
using DryIoc;
using DryIoc.Microsoft.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Regions;

namespace JukeDoX4.Tests.App;

/// <summary>The container as App.CreateContainerExtension builds it.</summary>
static class AppContainer
{
    public static IContainerExtension Create()
    {
        // This is a static DryIoc setting, so it holds for every container created afterwards in
        // the process.
        Scope.WaitForScopedServiceIsCreatedTimeoutTicks = 100000;
        // Unregistered concrete types resolve as new transients, and the last registration of a
        // service wins, so a test can re-register a service to replace the earlier one.
        var container = new Container(
            Rules.Default
                 .WithConcreteTypeDynamicRegistrations(null, Reuse.Transient)
                 .With(Made.Of(FactoryMethod.ConstructorWithResolvableArguments))
                 .WithFuncAndLazyWithoutRegistration()
                 .WithTrackingDisposableTransients()
                 .WithFactorySelector(Rules.SelectLastRegisteredFactory()));
        container.Use<IServiceScopeFactory>(r => new DryIocServiceScopeFactory(r));
        return new DryIocContainerExtension(container);
    }
}

/// <summary>Records navigation requests, as a plug-in's region host would receive them.</summary>
sealed class RecordingRegionManager : IRegionManager
{
    public IRegionCollection Regions { get; } = new RegionCollection();

    public List<(string Region, string Target)> Requests { get; } = [];

    public void RequestNavigate(string regionName, string target) => Requests.Add((regionName, target));

    public IRegionManager CreateRegionManager() => new RecordingRegionManager();
}
