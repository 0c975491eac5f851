/*
 * Marks a class or struct, once and not inherited, with two stored names: a static logger name
 * defaulting to "StaticLogger" and an instance logger name defaulting to "_logger".
 */
using System;

namespace Cydevex.SourceGenerators.Logging;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
sealed class LoggingAttribute : Attribute
{
    public LoggingAttribute(string staticLoggerName = "StaticLogger", string instanceLoggerName = "_logger")
    {
        StaticLoggerName = staticLoggerName;
        InstanceLoggerName = instanceLoggerName;
    }

    public string StaticLoggerName { get; }
    public string InstanceLoggerName { get; }
}
