// Stand-in for DryIoc.
namespace DryIoc;

public static class ContainerExtensions
{
    public static IEnumerable<T> ResolveMany<T>(this IResolver resolver) => resolver.ResolveMany(typeof(T)).Cast<T>();

    /// <summary>Makes <typeparamref name="T"/> resolve to the factory's result, replacing its earlier registrations.</summary>
    public static void Use<T>(this IContainer container, Func<IResolverContext, T> factory) =>
        ((Container)container).Use(typeof(T), r => factory(r)!);
}
