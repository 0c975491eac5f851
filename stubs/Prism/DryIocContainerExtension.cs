// Stand-in for Prism (Prism.DryIoc: the container extension).
using DryIoc;
using Prism.Ioc;

namespace Prism.DryIoc;

/// <summary>Prism's container interfaces over a DryIoc container. Registers itself under them.</summary>
public sealed class DryIocContainerExtension : IContainerExtension
{
    public DryIocContainerExtension(IContainer container)
    {
        Instance = container;
        container.RegisterInstance(typeof(IContainerExtension), this);
        container.RegisterInstance(typeof(IContainerProvider), this);
        container.RegisterInstance(typeof(IContainerRegistry), this);
    }

    public IContainer Instance { get; }

    /// <summary>
    /// Lets container errors through as they are, unlike Prism, which wraps them in a
    /// ContainerResolutionException.
    /// </summary>
    public object Resolve(Type type) => Instance.Resolve(type)!;

    public object Resolve(Type type, string name) => Instance.Resolve(type, name)!;

    public bool IsRegistered(Type type) => Instance.IsRegistered(type);

    public IContainerRegistry Register(Type from, Type to) => Register(from, to, null);

    public IContainerRegistry Register(Type from, Type to, string? name)
    {
        Instance.Register(from, to, Reuse.Transient, name);
        return this;
    }

    public IContainerRegistry RegisterSingleton(Type from, Type to)
    {
        Instance.Register(from, to, Reuse.Singleton);
        return this;
    }

    public IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factory)
    {
        Instance.RegisterDelegate(type, _ => factory(this), Reuse.Singleton);
        return this;
    }

    public IContainerRegistry RegisterInstance(Type type, object instance)
    {
        Instance.RegisterInstance(type, instance);
        return this;
    }

    public IContainerRegistry RegisterManySingleton(Type type, params Type[] serviceTypes)
    {
        // With no service types, only the type itself is registered, unlike Prism, which then
        // registers it under the type's interfaces.
        Instance.Register(type, type, Reuse.Singleton);
        foreach (var serviceType in serviceTypes)
        {
            Instance.RegisterDelegate(serviceType, r => r.Resolve(type)!, Reuse.Transient);
        }
        return this;
    }
}

public static class PrismIocExtensions
{
    public static IContainer GetContainer(this IContainerProvider provider) => ((DryIocContainerExtension)provider).Instance;
}
