using System.ComponentModel;
using System.Reactive.Disposables;
using Reactive.Bindings;

namespace Cydevex.Extensions.Reactive;

/// <summary>A shared read-only property whose value never changes, so it raises no events.</summary>
public abstract class ConstantReactiveProperty(bool value) : IReadOnlyReactiveProperty<bool>
{
    public bool Value => value;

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

/// <summary>Always true.</summary>
public sealed class AlwaysTrueReactiveProperty() : ConstantReactiveProperty(true)
{
    public static AlwaysTrueReactiveProperty Instance { get; } = new();
}

/// <summary>Always false.</summary>
public sealed class AlwaysFalseReactiveProperty() : ConstantReactiveProperty(false)
{
    public static AlwaysFalseReactiveProperty Instance { get; } = new();
}
