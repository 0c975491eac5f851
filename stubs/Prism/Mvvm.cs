// Stand-in for Prism (Prism.Core: Prism.Mvvm).
using System.Collections.Concurrent;
using System.ComponentModel;

namespace Prism.Mvvm;

public abstract class BindableBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
}

/// <summary>Finds and creates the view model of a view.</summary>
public static class ViewModelLocationProvider
{
    private static readonly ConcurrentDictionary<Type, Type> Mappings = new();

    // Default: the view's full name + "ViewModel", in the view's assembly.
    private static Func<Type, Type?> _resolver = view => view.Assembly.GetType(view.FullName + "ViewModel");
    private static Func<Type, object> _factory = type => Activator.CreateInstance(type)!;

    public static void SetDefaultViewTypeToViewModelTypeResolver(Func<Type, Type?> resolver) => _resolver = resolver;

    public static void SetDefaultViewModelFactory(Func<Type, object> factory) => _factory = factory;

    /// <summary>Maps a view to its view model; a mapping wins over the resolver.</summary>
    public static void Register<TView, TViewModel>() => Mappings[typeof(TView)] = typeof(TViewModel);

    /// <summary>Creates the view's view model, if it has one, and hands it to <paramref name="setDataContext"/>.</summary>
    public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
    {
        var viewType = view.GetType();
        var viewModelType = Mappings.TryGetValue(viewType, out var mapped) ? mapped : _resolver(viewType);
        if (viewModelType != null)
        {
            setDataContext(view, _factory(viewModelType));
        }
    }
}
