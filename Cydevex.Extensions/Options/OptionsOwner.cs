/*
 * Loads one settings type from the JsonSettingRegistry when constructed and serves it as an
 * IOptionsMonitor for any name. Subclasses replace CurrentValue, and a value that differs by T's
 * default equality goes to each OnChange listener. The listener array is replaced under a lock,
 * never changed in place, so the setter can loop over a snapshot without locking. Nothing reaches
 * disk until Save.
 */
using System.ComponentModel;
using System.Reflection;
using Microsoft.Extensions.Options;

namespace Cydevex.Extensions.Options;

/// <summary>
/// Holds one settings record, loaded from and saved to a <see cref="JsonSettingRegistry"/>, and
/// announces its changes.
/// </summary>
public abstract class OptionsOwner<T> : IOptionsMonitor<T>, INotifyPropertyChanging, INotifyPropertyChanged
    where T : class, new()
{
    /// <summary>
    /// Computed once for each T: the names of T's public, non-indexed instance properties. Reset
    /// raises its change events for these names.
    /// </summary>
    private static readonly string[] PropertyNames =
        typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                 .Where(x => x.GetIndexParameters().Length == 0 && x.Name != "EqualityContract")
                 .Select(x => x.Name)
                 .ToArray();

    private readonly JsonSettingRegistry _registry;
    private readonly Lock _gate = new();
    private Action<T, string?>[] _listeners = [];
    private T _currentValue;

    protected OptionsOwner(JsonSettingRegistry registry)
    {
        _registry = registry;
        _currentValue = registry.Load<T>();
    }

    public event PropertyChangingEventHandler? PropertyChanging;

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>The current settings; setting a different value tells the OnChange listeners.</summary>
    public T CurrentValue
    {
        get => _currentValue;
        protected set
        {
            // For a record T this equality compares values, so assigning an equal copy notifies
            // nobody.
            if (EqualityComparer<T>.Default.Equals(_currentValue, value))
            {
                return;
            }
            _currentValue = value;
            foreach (var listener in Volatile.Read(ref _listeners))
            {
                listener(value, Microsoft.Extensions.Options.Options.DefaultName);
            }
        }
    }

    public T Get(string? name) => CurrentValue;

    public IDisposable? OnChange(Action<T, string?> listener)
    {
        lock (_gate)
        {
            _listeners = [.. _listeners, listener];
        }
        return new Subscription(this, listener);
    }

    /// <summary>Writes the current settings to the registry.</summary>
    public void Save() => _registry.Save(CurrentValue);

    /// <summary>Goes back to the defaults and announces every property of <typeparamref name="T"/>.</summary>
    public void Reset()
    {
        foreach (var name in PropertyNames)
        {
            OnPropertyChanging(new PropertyChangingEventArgs(name));
        }
        // The assignment goes through CurrentValue, so OnChange listeners run between the Changing
        // and Changed events. If new T() equals the current value, the property events are still
        // raised but no listener runs.
        CurrentValue = new T();
        foreach (var name in PropertyNames)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }
    }

    protected void OnPropertyChanging(PropertyChangingEventArgs e) => PropertyChanging?.Invoke(this, e);

    protected void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

    private void Remove(Action<T, string?> listener)
    {
        lock (_gate)
        {
            // IndexOf finds the first equal delegate. If the same delegate was added twice, each
            // disposal removes one copy.
            var index = Array.IndexOf(_listeners, listener);
            if (index >= 0)
            {
                _listeners = [.. _listeners[..index], .. _listeners[(index + 1)..]];
            }
        }
    }

    private sealed class Subscription(OptionsOwner<T> owner, Action<T, string?> listener) : IDisposable
    {
        public void Dispose() => owner.Remove(listener);
    }
}
