using System.Reactive.Linq;

namespace Cydevex.Extensions.Reactive;

public static class Observables
{
    /// <summary>True while the latest value of every source is true.</summary>
    public static IObservable<bool> AllTrue(params IObservable<bool>[] sources) =>
        sources.CombineLatest().Select(values => values.All(x => x)).DistinctUntilChanged();
}
