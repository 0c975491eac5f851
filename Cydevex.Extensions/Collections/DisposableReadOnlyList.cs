/*
 * Copies the items into an array once, at construction, and exposes them by index and by
 * enumeration. Disposing the list disposes each item in array order.
 */
using System.Collections;

namespace Cydevex.Extensions.Collections;

/// <summary>A read-only list that disposes its items when disposed.</summary>
public sealed class DisposableReadOnlyList<T>(IEnumerable<T> items) : IReadOnlyList<T>, IDisposable where T : IDisposable
{
    private readonly T[] _items = items.ToArray();
    private int _disposed;

    public T this[int index] => _items[index];

    public int Count => _items.Length;

    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
        // Exchange sets the flag and returns its old value in one step, so a second or concurrent
        // Dispose returns here and no item is disposed twice by the list.
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
        {
            return;
        }
        foreach (var item in _items)
        {
            item.Dispose();
        }
    }
}
