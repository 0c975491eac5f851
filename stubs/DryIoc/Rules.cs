// Stand-in for DryIoc.
using System.Reflection;

namespace DryIoc;

public interface IReuse;

public static class Reuse
{
    /// <summary>A new instance on every resolve.</summary>
    public static IReuse Transient { get; } = new Kind();

    /// <summary>One instance per container, created on first resolve.</summary>
    public static IReuse Singleton { get; } = new Kind();

    private sealed class Kind : IReuse;
}

/// <summary>Picks the constructor of <paramref name="implementationType"/>; null when none fits.</summary>
public delegate ConstructorInfo? FactoryMethodSelector(Type implementationType, Func<ParameterInfo, bool> isResolvable);

/// <summary>Picks the index of the registration to use among several default ones.</summary>
public delegate int FactorySelector(Type serviceType, int registrationCount);

public static class FactoryMethod
{
    /// <summary>The public constructor with the most parameters that can all be resolved.</summary>
    public static FactoryMethodSelector ConstructorWithResolvableArguments { get; } =
        (type, isResolvable) => type.GetConstructors()
                                    .OrderByDescending(c => c.GetParameters().Length)
                                    .FirstOrDefault(c => c.GetParameters().All(isResolvable));
}

public sealed class Made
{
    private Made(FactoryMethodSelector constructor) => Constructor = constructor;

    internal FactoryMethodSelector Constructor { get; }

    public static Made Of(FactoryMethodSelector constructor) => new(constructor);
}

/// <summary>Container behaviour; each With... returns a changed copy.</summary>
public sealed class Rules
{
    public static Rules Default { get; } = new();

    internal Func<Type, bool>? ConcreteTypeCondition { get; private set; }
    internal IReuse ConcreteTypeReuse { get; private set; } = Reuse.Transient;
    internal FactoryMethodSelector Constructor { get; private set; } = FactoryMethod.ConstructorWithResolvableArguments;
    internal bool FuncAndLazyWithoutRegistration { get; private set; }
    internal bool TrackingDisposableTransients { get; private set; }
    internal FactorySelector? FactorySelector { get; private set; }

    /// <summary>Unregistered concrete classes (passing <paramref name="condition"/> when given) resolve with <paramref name="reuse"/>.</summary>
    public Rules WithConcreteTypeDynamicRegistrations(Func<Type, bool>? condition, IReuse reuse) =>
        With(r => (r.ConcreteTypeCondition, r.ConcreteTypeReuse) = (condition ?? (_ => true), reuse));

    public Rules With(Made made) => With(r => r.Constructor = made.Constructor);

    public Rules WithFuncAndLazyWithoutRegistration() => With(r => r.FuncAndLazyWithoutRegistration = true);

    public Rules WithTrackingDisposableTransients() => With(r => r.TrackingDisposableTransients = true);

    public Rules WithFactorySelector(FactorySelector selector) => With(r => r.FactorySelector = selector);

    public static FactorySelector SelectLastRegisteredFactory() => (_, count) => count - 1;

    private Rules With(Action<Rules> change)
    {
        var copy = (Rules)MemberwiseClone();
        change(copy);
        return copy;
    }
}

public static class Scope
{
    public static int WaitForScopedServiceIsCreatedTimeoutTicks { get; set; }
}
