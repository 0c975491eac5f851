using System.ComponentModel;
using System.Reactive.Disposables;
using Reactive.Bindings;

namespace Cydevex.Extensions.Reactive;

/// <summary>A shared read-only property that is always true; it never changes, so it raises no events.</summary>
public sealed class AlwaysTrueReactiveProperty : IReadOnlyReactiveProperty<bool>
{
    public static AlwaysTrueReactiveProperty Instance { get; } = new();

    public bool Value => true;

    object IReadOnlyReactiveProperty.Value => Value;

    event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged { add { } remove { } }

    public IDisposable Subscribe(IObserver<bool> observer)
    {
        observer.OnNext(Value);
        return Disposable.Empty;
    }

    /// <summary>Does nothing: the instance is shared, holds no resources and must stay usable.</summary>
    void IDisposable.Dispose() { }
}

/// <summary>A shared read-only property that is always false; it never changes, so it raises no events.</summary>
public sealed class AlwaysFalseReactiveProperty : IReadOnlyReactiveProperty<bool>
{
    public static AlwaysFalseReactiveProperty Instance { get; } = new();

    public bool Value => false;

    object IReadOnlyReactiveProperty.Value => Value;

    event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged { add { } remove { } }

    public IDisposable Subscribe(IObserver<bool> observer)
    {
        observer.OnNext(Value);
        return Disposable.Empty;
    }

    /// <summary>Does nothing: the instance is shared, holds no resources and must stay usable.</summary>
    void IDisposable.Dispose() { }
}
