using System.Windows.Data;
using Reactive.Bindings;

namespace Cydevex.Extensions.WPF.Collection;

public static class ReactiveCollectionExtensions
{
    /// <summary>
    /// Lets WPF bind to the collection even when it changes on another thread. Call it on the UI thread.
    /// </summary>
    /// <returns>The same collection.</returns>
    public static ReadOnlyReactiveCollection<T> MakeSafeBindable<T>(this ReadOnlyReactiveCollection<T> collection)
    {
        BindingOperations.EnableCollectionSynchronization(collection, new object());
        return collection;
    }
}
