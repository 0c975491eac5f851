/*
 * Reads the record type and property names from the attribute and emits a private accessor plus
 * one change-notifying property for each settable public record property. Each setter compares
 * against the current value, raises PropertyChanging, replaces the record through a with
 * expression and then raises PropertyChanged, so the record itself stays immutable.
 */
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Cydevex.SourceGenerators.Options;

/// <summary>
/// [RecordObservableMember(recordType, recordProperty, prefix)]: adds the prefixed accessor of the record and,
/// for each public instance property of the record, a notifying property unless the type writes one by hand.
/// </summary>
[Generator]
public sealed class RecordObservableMemberGenerator : IIncrementalGenerator
{
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        TypeSource.Register(context, "Cydevex.SourceGenerators.Options.RecordObservableMemberAttribute", Generate);
    }

    static (string HintName, string? Source) Generate(INamedTypeSymbol type, AttributeData attribute)
    {
        var hint = TypeSource.HintName(type, "RecordObservableMember");
        var args = attribute.ConstructorArguments;
        // Without a record type as the first argument, nothing is generated.
        if (args.Length == 0 || args[0].Value is not INamedTypeSymbol record)
            return (hint, null);
        // The defaults are CurrentValue and Internal. PlaybackOptionOwner passes
        // typeof(PlaybackOption) and "CurrentValue" with no prefix, so inner becomes
        // "InternalCurrentValue".
        var recordProperty = args.Length > 1 ? args[1].Value as string ?? "CurrentValue" : "CurrentValue";
        var prefix = args.Length > 2 ? args[2].Value as string ?? "Internal" : "Internal";
        var inner = prefix + recordProperty;
        var text = new StringBuilder();
        if (!TypeSource.Declares(type, inner))
            text.Append($"    private {TypeSource.Name(record)} {inner} {{ get => {recordProperty}; set => {recordProperty} = value; }}\n");

        foreach (var p in record.GetMembers().OfType<IPropertySymbol>())
        {
            // Init accessors count as a SetMethod, so PlaybackOption's init properties are all
            // included; static, indexer, getter-only and non-public properties are skipped.
            if (p.IsStatic || p.IsIndexer || p.SetMethod == null || p.DeclaredAccessibility != Accessibility.Public)
                continue;
            var existing = type.GetMembers(p.Name).FirstOrDefault();
            string modifiers, typeName;
            // If the type has no member of that name, it gets a public property of the record's
            // type. An unimplemented partial declaration keeps its written modifiers and type. Any
            // other member, such as a hand-written property, is left alone.
            if (existing == null)
                (modifiers, typeName) = ("public", TypeSource.Name(p.Type));
            else if (existing is IPropertySymbol { IsPartialDefinition: true, PartialImplementationPart: null } d
                     && d.DeclaringSyntaxReferences.FirstOrDefault()?.GetSyntax() is PropertyDeclarationSyntax syntax)
                (modifiers, typeName) = (syntax.Modifiers.ToString(), TypeSource.Name(d.Type));
            else
                continue;
            var n = p.Name;
            // The generated setter calls OnPropertyChanging and OnPropertyChanged, so the target
            // type or its base must supply both for these argument types; the cached static args
            // avoid allocating on each set.
            text.Append($$"""

                    private static readonly global::System.ComponentModel.PropertyChangingEventArgs {{n}}ChangingEventArgs = new("{{n}}");
                    private static readonly global::System.ComponentModel.PropertyChangedEventArgs {{n}}ChangedEventArgs = new("{{n}}");

                    {{modifiers}} {{typeName}} {{n}}
                    {
                        get => {{inner}}.{{n}};
                        set
                        {
                            if (global::System.Collections.Generic.EqualityComparer<{{typeName}}>.Default.Equals({{inner}}.{{n}}, value))
                                return;
                            OnPropertyChanging({{n}}ChangingEventArgs);
                            {{inner}} = {{inner}} with { {{n}} = value };
                            OnPropertyChanged({{n}}ChangedEventArgs);
                        }
                    }

                """);
        }
        return text.Length == 0 ? (hint, null) : (hint, TypeSource.Wrap(type, null, text.ToString()));
    }
}
