using Prism.DryIoc;
using Prism.Ioc;

namespace Cydevex.Extensions.WPF.Prism.Ioc;

public static class ContainerExtensions
{
    /// <summary>
    /// Lets code that asks for an <see cref="IServiceProvider"/> resolve through the container.
    /// </summary>
    public static void RegisterServiceProviderInterop(this IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton(typeof(IServiceProvider), provider => provider.GetContainer());
    }

    /// <summary>
    /// Resolves <typeparamref name="T"/> when it is registered, else returns default.
    /// </summary>
    public static T? TryResolve<T>(this IContainerProvider containerProvider) =>
        containerProvider.IsRegistered(typeof(T)) ? (T)containerProvider.Resolve(typeof(T)) : default;
}
