using Microsoft.CodeAnalysis;

namespace Cydevex.SourceGenerators.Logging;

/// <summary>
/// [Logging(staticName, instanceName)]: adds each logger field the type does not declare.
/// </summary>
[Generator]
public sealed class LoggingGenerator : IIncrementalGenerator
{
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        TypeSource.Register(context, "Cydevex.SourceGenerators.Logging.LoggingAttribute", Generate);
    }

    static (string HintName, string? Source) Generate(INamedTypeSymbol type, AttributeData attribute)
    {
        var args = attribute.ConstructorArguments;
        var staticName = args.Length > 0 ? args[0].Value as string ?? "StaticLogger" : "StaticLogger";
        var instanceName = args.Length > 1 ? args[1].Value as string ?? "_logger" : "_logger";
        const string logManager = "global::Cydevex.Extensions.Logging.LogManager";
        var self = TypeSource.Name(type);
        var members = "";
        if (!TypeSource.Declares(type, staticName))
            members += $"    private static readonly global::Microsoft.Extensions.Logging.ILogger {staticName} = {logManager}.CreateLogger(\"{type.Name}\");\n";
        if (!TypeSource.Declares(type, instanceName))
            members += $"    private readonly global::Microsoft.Extensions.Logging.ILogger<{self}> {instanceName} = {logManager}.CreateLogger<{self}>();\n";
        var hint = TypeSource.HintName(type, "Logging");
        return members.Length == 0 ? (hint, null) : (hint, TypeSource.Wrap(type, null, members));
    }
}
