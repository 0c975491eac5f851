namespace Cydevex.Extensions.Linq;

public static class EnumerableExtensions
{
    /// <summary>Copies the items into a read-only list.</summary>
    public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> source) => source.ToList().AsReadOnly();

    /// <summary>Each root, then its children's trees, in pre-order.</summary>
    public static IEnumerable<T> DepthFirstEnumerate<T>(this IEnumerable<T> roots, Func<T, IEnumerable<T>> children)
    {
        foreach (var root in roots)
        {
            yield return root;
            foreach (var descendant in children(root).DepthFirstEnumerate(children))
            {
                yield return descendant;
            }
        }
    }
}
