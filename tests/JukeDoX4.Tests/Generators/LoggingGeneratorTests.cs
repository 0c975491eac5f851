using System.Reflection;
using Cydevex.SourceGenerators.Logging;
using Microsoft.Extensions.Logging;
using Xunit;

namespace JukeDoX4.Tests.Generators;

public class LoggingGeneratorTests
{
    const string Source = """
        namespace Cydevex.SourceGenerators.Logging { sealed class LoggingAttribute(string s = "StaticLogger", string i = "_logger") : System.Attribute; }
        namespace Cydevex.Extensions.Logging
        {
            using Microsoft.Extensions.Logging;
            using Microsoft.Extensions.Logging.Abstractions;
            public static class LogManager
            {
                public static System.Collections.Generic.List<string> Names { get; } = new();
                public static ILogger CreateLogger(string name) { Names.Add(name); return NullLogger.Instance; }
                public static ILogger<T> CreateLogger<T>() { Names.Add(typeof(T).Name + "<>"); return NullLogger<T>.Instance; }
            }
        }
        namespace App
        {
            using Microsoft.Extensions.Logging;
            using Cydevex.SourceGenerators.Logging;

            [Logging]
            public sealed partial class Neither { }

            [Logging("S", "_l")]
            public sealed partial class StaticOnly { static readonly ILogger S = null!; }

            // Declares both, like JukeDoX4ModuleCatalog, and is not partial: anything generated would not compile.
            [Logging]
            public sealed class Both { static readonly ILogger StaticLogger = null!; readonly ILogger _logger = null!; }
        }
        """;

    [Fact]
    public void AddsOnlyTheMissingLoggers()
    {
        var assembly = GeneratorHost.Run(new LoggingGenerator(), Source);
        var neither = assembly.GetType("App.Neither")!;
        var staticOnly = assembly.GetType("App.StaticOnly")!;
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        Assert.Equal(typeof(ILogger), neither.GetField("StaticLogger", flags)!.FieldType);
        Assert.Equal(typeof(ILogger<>).MakeGenericType(neither), neither.GetField("_logger", flags)!.FieldType);
        Assert.Equal(typeof(ILogger<>).MakeGenericType(staticOnly), staticOnly.GetField("_l", flags)!.FieldType);

        neither.GetField("StaticLogger", flags)!.GetValue(null);
        Activator.CreateInstance(neither);
        var names = (List<string>)assembly.GetType("Cydevex.Extensions.Logging.LogManager")!.GetProperty("Names")!.GetValue(null)!;
        Assert.Equal(["Neither", "Neither<>"], names);
    }
}
