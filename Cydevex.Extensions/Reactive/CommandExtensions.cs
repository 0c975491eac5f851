using System.Reactive.Linq;
using System.Windows.Input;
using Reactive.Bindings;

namespace Cydevex.Extensions.Reactive;

public static class CommandExtensions
{
    /// <summary>
    /// A command that can execute while <paramref name="source"/> can (following its
    /// CanExecuteChanged) and runs it; the execute subscription goes to <paramref name="addTo"/>.
    /// </summary>
    public static ReactiveCommand ToReactiveCommand(this ICommand source, Action<IDisposable> addTo)
    {
        var canExecute = Observable.FromEventPattern<EventHandler, EventArgs>(
                h => source.CanExecuteChanged += h,
                h => source.CanExecuteChanged -= h)
            .Select(_ => source.CanExecute(null));
        var command = new ReactiveCommand(canExecute, source.CanExecute(null));
        addTo(command.Subscribe(source.Execute));
        return command;
    }
}
