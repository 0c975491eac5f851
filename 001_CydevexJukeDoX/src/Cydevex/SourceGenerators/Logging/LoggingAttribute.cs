/*
 * Attribute usable once on a class or struct, not inherited, that carries a static and an instance
 * logger name.
 */
using System;

namespace Cydevex.SourceGenerators.Logging;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
sealed class LoggingAttribute : Attribute
{
    /// <summary>
    /// The names default to "StaticLogger" and "_logger" and are stored as given without any check.
    /// </summary>
    public LoggingAttribute(string staticLoggerName = "StaticLogger", string instanceLoggerName = "_logger")
    {
        StaticLoggerName = staticLoggerName;
        InstanceLoggerName = instanceLoggerName;
    }

    public string StaticLoggerName { get; }

    public string InstanceLoggerName { get; }
}
