/*
 * Compiles sources with an incremental source generator applied and fails the test on generator
 * diagnostics or compile errors. It then loads the emitted assembly for reflection.
 */
using System.Reactive.Disposables;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

namespace JukeDoX4.Tests.Generators;

static class GeneratorHost
{
    /// <summary>
    /// References every assembly of the running runtime plus System.Reactive; Distinct drops the
    /// duplicate if the latter is already in that list.
    /// </summary>
    static readonly MetadataReference[] References = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")!)
        .Split(Path.PathSeparator)
        .Append(typeof(CompositeDisposable).Assembly.Location)
        .Distinct()
        .Select(p => (MetadataReference)MetadataReference.CreateFromFile(p))
        .ToArray();

    /// <summary>Runs the generator on the sources, asserts the result compiles and loads it.</summary>
    public static Assembly Run(IIncrementalGenerator generator, params string[] sources)
    {
        // The latest language version lets primary constructors and partial properties in the
        // sources parse.
        var options = new CSharpParseOptions(LanguageVersion.Latest);
        var compilation = CSharpCompilation.Create("G" + Guid.NewGuid().ToString("N"),
            sources.Select(s => CSharpSyntaxTree.ParseText(s, options)), References,
            new(OutputKind.DynamicallyLinkedLibrary, nullableContextOptions: NullableContextOptions.Enable));
        CSharpGeneratorDriver.Create([generator.AsSourceGenerator()], parseOptions: options)
            .RunGeneratorsAndUpdateCompilation(compilation, out var output, out var generatorDiagnostics);
        Assert.Empty(generatorDiagnostics);
        using var stream = new MemoryStream();
        var result = output.Emit(stream);
        Assert.True(result.Success, string.Join("\n", result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error))
            + "\n" + string.Join("\n", output.SyntaxTrees.Skip(sources.Length)));
        return Assembly.Load(stream.ToArray());
    }
}
