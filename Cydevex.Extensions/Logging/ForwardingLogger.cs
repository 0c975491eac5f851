/*
 * Every call looks up LogManager's current factory and reuses the cached logger only while that
 * factory is the same instance. A replaced factory therefore takes effect on the next call, even
 * for loggers made earlier.
 */
using Microsoft.Extensions.Logging;

namespace Cydevex.Extensions.Logging;

/// <summary>A logger that logs through the logger of <see cref="LogManager.LoggerFactory"/>'s current factory.</summary>
internal class ForwardingLogger(string categoryName) : ILogger
{
    /// <summary>
    /// Factory and logger sit in one record, so a single volatile write swaps both together and a
    /// reader never sees a logger paired with another factory.
    /// </summary>
    private sealed record Target(ILoggerFactory Factory, ILogger Logger);

    private Target? _target;

    private ILogger Current
    {
        get
        {
            var factory = LogManager.LoggerFactory;
            var target = Volatile.Read(ref _target);
            // Two threads that both see a changed factory may each create a logger. The last write
            // is kept.
            if (target is null || !ReferenceEquals(target.Factory, factory))
            {
                target = new Target(factory, factory.CreateLogger(categoryName));
                Volatile.Write(ref _target, target);
            }
            return target.Logger;
        }
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
        Current.Log(logLevel, eventId, state, exception, formatter);

    public bool IsEnabled(LogLevel logLevel) => Current.IsEnabled(logLevel);

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => Current.BeginScope(state);
}

/// <summary>A forwarding logger whose category is the name of <typeparamref name="T"/>.</summary>
internal sealed class ForwardingLogger<T>() : ForwardingLogger((typeof(T).FullName ?? typeof(T).Name).Replace('+', '.')), ILogger<T>;
