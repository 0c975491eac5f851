// Stand-in for DryIoc.
using System.Reflection;

namespace DryIoc;

public interface IResolver
{
    object? Resolve(Type serviceType, object? serviceKey = null, bool throwIfUnresolved = true);

    /// <summary>Every registration of the type, named ones included.</summary>
    IEnumerable<object> ResolveMany(Type serviceType);
}

public interface IResolverContext : IResolver, IServiceProvider, IDisposable;

public interface IRegistrator
{
    void Register(Type serviceType, Type implementationType, IReuse? reuse = null, object? serviceKey = null);
    void RegisterDelegate(Type serviceType, Func<IResolverContext, object> factory, IReuse? reuse = null);
    void RegisterInstance(Type serviceType, object instance);
    bool IsRegistered(Type serviceType);
}

public interface IContainer : IRegistrator, IResolverContext
{
    bool IsDisposed { get; }
}

public sealed class ContainerException(string message) : Exception(message);

public sealed class Container(Rules rules) : IContainer
{
    private static readonly Type[] SelfTypes = [typeof(IContainer), typeof(IResolverContext), typeof(IResolver), typeof(IServiceProvider)];
    private static readonly Type[] CollectionTypes = [typeof(IEnumerable<>), typeof(IReadOnlyList<>)];

    private readonly object _lock = new();
    private readonly Dictionary<Type, List<Registration>> _registrations = [];
    private readonly Dictionary<Type, Registration> _dynamic = [];
    private readonly HashSet<Type> _checking = [];
    private readonly List<IDisposable> _disposables = [];

    public Rules Rules { get; } = rules;

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// This stub accepts a transient type that implements IDisposable whatever the rules say.
    /// DryIoc by default throws on such a registration unless disposable transients are tracked or
    /// that check is turned off.
    /// </summary>
    public void Register(Type serviceType, Type implementationType, IReuse? reuse = null, object? serviceKey = null)
    {
        if (implementationType.IsAbstract || !serviceType.IsAssignableFrom(implementationType))
        {
            throw new ContainerException($"{implementationType} cannot be registered as {serviceType}.");
        }
        Add(serviceType, new Registration(serviceKey, reuse, _ => Construct(implementationType)));
    }

    public void RegisterDelegate(Type serviceType, Func<IResolverContext, object> factory, IReuse? reuse = null) =>
        Add(serviceType, new Registration(null, reuse, factory));

    public void RegisterInstance(Type serviceType, object instance) =>
        Add(serviceType, new Registration(null, Reuse.Singleton, _ => instance) { Instance = instance });

    public bool IsRegistered(Type serviceType)
    {
        lock (_lock)
        {
            return Find(serviceType, null).Count > 0;
        }
    }

    internal void Use(Type serviceType, Func<IResolverContext, object> factory)
    {
        lock (_lock)
        {
            Find(serviceType, null).ForEach(r => _registrations[serviceType].Remove(r));
            Add(serviceType, new Registration(null, Reuse.Transient, factory));
        }
    }

    public object? Resolve(Type serviceType, object? serviceKey = null, bool throwIfUnresolved = true)
    {
        ObjectDisposedException.ThrowIf(IsDisposed, this);
        Func<object>? factory;
        lock (_lock)
        {
            factory = GetFactory(serviceType, serviceKey);
        }
        if (factory != null)
        {
            return factory();
        }
        return throwIfUnresolved ? throw new ContainerException($"Unable to resolve {serviceType} (key: {serviceKey ?? "none"}).") : null;
    }

    public IEnumerable<object> ResolveMany(Type serviceType)
    {
        ObjectDisposedException.ThrowIf(IsDisposed, this);
        Registration[] found;
        lock (_lock)
        {
            found = _registrations.TryGetValue(serviceType, out var list) ? [.. list] : [];
        }
        return found.Select(r => r.Get(this)).ToArray();
    }

    public object? GetService(Type serviceType) => Resolve(serviceType, null, false);

    /// <summary>Disposes tracked transients and created singletons, last created first.</summary>
    public void Dispose()
    {
        IDisposable[] disposables;
        lock (_lock)
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            disposables = [.. _disposables];
            _disposables.Clear();
        }
        for (var i = disposables.Length - 1; i >= 0; i--)
        {
            disposables[i].Dispose();
        }
    }

    private void Add(Type serviceType, Registration registration)
    {
        lock (_lock)
        {
            if (!_registrations.TryGetValue(serviceType, out var list))
            {
                _registrations[serviceType] = list = [];
            }
            list.Add(registration);
        }
    }

    private List<Registration> Find(Type serviceType, object? serviceKey) =>
        _registrations.TryGetValue(serviceType, out var list) ? list.FindAll(r => Equals(r.Key, serviceKey)) : [];

    // Called under _lock; creates nothing, so it also answers whether a type can be resolved.
    private Func<object>? GetFactory(Type type, object? key)
    {
        var found = Find(type, key);
        if (found.Count > 0)
        {
            var index = found.Count == 1 ? 0
                : Rules.FactorySelector?.Invoke(type, found.Count)
                  ?? throw new ContainerException($"{type} has {found.Count} registrations and no factory selector.");
            var registration = found[index];
            return () => registration.Get(this);
        }
        if (key != null)
        {
            return null;
        }
        if (SelfTypes.Contains(type))
        {
            return () => this;
        }
        var element = type.IsArray ? type.GetElementType()
            : type.IsGenericType && CollectionTypes.Contains(type.GetGenericTypeDefinition()) ? type.GetGenericArguments()[0]
            : null;
        if (element != null)
        {
            var items = Find(element, null);
            return () =>
            {
                var array = Array.CreateInstance(element, items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i].Get(this), i);
                }
                return array;
            };
        }
        // Without FuncAndLazyWithoutRegistration, this stub cannot resolve Func<T> at all, because
        // delegates are excluded from dynamic resolution. DryIoc resolves Func<T> and Lazy<T> as
        // wrappers of any registered T.
        if (Rules.FuncAndLazyWithoutRegistration && type.IsGenericType
            && type.GetGenericTypeDefinition() is var definition && (definition == typeof(Func<>) || definition == typeof(Lazy<>)))
        {
            var result = type.GetGenericArguments()[0];
            if (GetFactory(result, null) == null)
            {
                return null;
            }
            var make = definition == typeof(Func<>) ? nameof(MakeFunc) : nameof(MakeLazy);
            return () => typeof(Container).GetMethod(make, BindingFlags.NonPublic | BindingFlags.Instance)!
                                          .MakeGenericMethod(result).Invoke(this, null)!;
        }
        return GetDynamic(type);
    }

    private Func<object>? GetDynamic(Type type)
    {
        // This stub reports a type that is already being checked, which is a dependency cycle, as
        // unresolvable, so a constructor that needs it is skipped. DryIoc throws a recursive
        // dependency error instead.
        if (Rules.ConcreteTypeCondition is not { } condition || !type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition
            || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type) || !condition(type) || !_checking.Add(type))
        {
            return null;
        }
        ConstructorInfo? constructor;
        try
        {
            constructor = SelectConstructor(type);
        }
        finally
        {
            _checking.Remove(type);
        }
        if (constructor == null)
        {
            return null;
        }
        if (!_dynamic.TryGetValue(type, out var registration))
        {
            _dynamic[type] = registration = new Registration(null, Rules.ConcreteTypeReuse, _ => Construct(type));
        }
        return () => registration.Get(this);
    }

    private ConstructorInfo? SelectConstructor(Type type)
    {
        var constructor = Rules.Constructor(type, IsResolvable);
        return constructor != null && constructor.GetParameters().All(IsResolvable) ? constructor : null;
    }

    private bool IsResolvable(ParameterInfo parameter) =>
        parameter.HasDefaultValue || GetFactory(parameter.ParameterType, null) != null;

    private object Construct(Type type)
    {
        ConstructorInfo constructor;
        Func<object?>[] arguments;
        lock (_lock)
        {
            constructor = SelectConstructor(type)
                          ?? throw new ContainerException($"{type} has no public constructor whose arguments can all be resolved.");
            arguments = constructor.GetParameters()
                                   .Select(p => (Func<object?>?)GetFactory(p.ParameterType, null) ?? (() => p.DefaultValue))
                                   .ToArray();
        }
        return constructor.Invoke(arguments.Select(a => a()).ToArray());
    }

    private Func<T> MakeFunc<T>() => () => (T)Resolve(typeof(T))!;

    private Lazy<T> MakeLazy<T>() => new(MakeFunc<T>());

    private sealed class Registration(object? key, IReuse? reuse, Func<IResolverContext, object> create)
    {
        public object? Key { get; } = key;

        public object? Instance { get; set; }

        public object Get(Container container)
        {
            if (reuse == Reuse.Singleton)
            {
                lock (container._lock)
                {
                    ObjectDisposedException.ThrowIf(container.IsDisposed, container);
                    if (Instance == null)
                    {
                        Instance = create(container);
                        container.Track(Instance);
                    }
                    return Instance;
                }
            }
            var created = create(container);
            if (container.Rules.TrackingDisposableTransients)
            {
                lock (container._lock)
                {
                    container.Track(created);
                }
            }
            return created;
        }
    }

    private void Track(object instance)
    {
        if (instance is IDisposable disposable)
        {
            _disposables.Add(disposable);
        }
    }
}
