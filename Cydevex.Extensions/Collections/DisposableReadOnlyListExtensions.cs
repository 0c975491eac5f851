/*
 * Wraps any sequence of disposables in a DisposableReadOnlyList, which copies it at once.
 */
namespace Cydevex.Extensions.Collections;

public static class DisposableReadOnlyListExtensions
{
    public static DisposableReadOnlyList<T> ToDisposableReadOnlyList<T>(this IEnumerable<T> source) where T : IDisposable => new(source);
}
