// Stand-in for Prism (Prism.Core: Prism.Ioc).
using Prism.Mvvm;

namespace Prism.Ioc;

public interface IContainerProvider
{
    object Resolve(Type type);
    object Resolve(Type type, string name);
    bool IsRegistered(Type type);
}

public interface IContainerRegistry
{
    IContainerRegistry Register(Type from, Type to);
    IContainerRegistry Register(Type from, Type to, string name);
    IContainerRegistry RegisterSingleton(Type from, Type to);
    IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factory);
    IContainerRegistry RegisterInstance(Type type, object instance);

    /// <summary>One singleton of <paramref name="type"/>, shared by the type itself and every listed service type.</summary>
    IContainerRegistry RegisterManySingleton(Type type, params Type[] serviceTypes);
}

public interface IContainerExtension : IContainerProvider, IContainerRegistry;

public static class IoCExtensions
{
    public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

    public static bool IsRegistered<T>(this IContainerProvider provider) => provider.IsRegistered(typeof(T));

    public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
        registry.Register(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
        registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) => registry.RegisterSingleton(typeof(T), typeof(T));

    public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) where T : notnull =>
        registry.RegisterInstance(typeof(T), instance);

    public static IContainerRegistry RegisterManySingleton<T>(this IContainerRegistry registry, params Type[] serviceTypes) =>
        registry.RegisterManySingleton(typeof(T), serviceTypes);

    /// <summary>Registers the view under <paramref name="name"/> and maps it to its view model.</summary>
    public static IContainerRegistry RegisterDialog<TView, TViewModel>(this IContainerRegistry registry, string name)
    {
        // Unlike Prism, TViewModel need not implement IDialogAware, and name has no default,
        // whereas Prism falls back to the view type's name.
        ViewModelLocationProvider.Register<TView, TViewModel>();
        return registry.Register(typeof(object), typeof(TView), name);
    }
}
