/*
 * For each marked type, emits a CompositeDisposable field and a parameterless Dispose that
 * disposes it, leaving out either member when the type already declares it.
 */
using Microsoft.CodeAnalysis;
using System.Linq;

namespace Cydevex.SourceGenerators.Disposable;

/// <summary>
/// [Disposable(field)]: adds the CompositeDisposable field and Dispose() unless the type declares them.
/// </summary>
[Generator]
public sealed class DisposableGenerator : IIncrementalGenerator
{
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        TypeSource.Register(context, "Cydevex.SourceGenerators.Disposable.DisposableAttribute", Generate);
    }

    static (string HintName, string? Source) Generate(INamedTypeSymbol type, AttributeData attribute)
    {
        // The field name is the first constructor argument, or "_d" when there is no argument or
        // it is not a string.
        var field = attribute.ConstructorArguments.FirstOrDefault().Value as string ?? "_d";
        var members = "";
        if (!TypeSource.Declares(type, field))
            members += $"    [global::System.Runtime.Serialization.IgnoreDataMember] private readonly global::System.Reactive.Disposables.CompositeDisposable {field} = new();\n";
        // Only a parameterless Dispose declared on the type itself stops generation, and
        // IDisposable is added only together with a generated Dispose.
        var addDispose = !type.GetMembers("Dispose").OfType<IMethodSymbol>().Any(m => m.Parameters.IsEmpty);
        if (addDispose)
            members += $"    public void Dispose() => {field}.Dispose();\n";
        var hint = TypeSource.HintName(type, "Disposable");
        // When the type already has both members, no source is emitted.
        return members.Length == 0 ? (hint, null) : (hint, TypeSource.Wrap(type, addDispose ? "global::System.IDisposable" : null, members));
    }
}
