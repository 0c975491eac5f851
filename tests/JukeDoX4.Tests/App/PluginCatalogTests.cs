/*
 * Compiles small plug-in assemblies with Roslyn into new temporary folders and loads them through
 * JukeDoX4ModuleCatalog. The catalog is built from a PluginOption whose first argument is an
 * override folder, null here for none, and whose list holds plug-in folders. The tests check the
 * module's name, dependency, initialization mode and type name. They also check that an override
 * folder is used in place of the list and that a missing folder yields no module.
 */
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Options;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Prism.Modularity;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class PluginCatalogTests
{
    /// <summary>Emits, into a new folder, a plug-in assembly holding module <paramref name="name"/> depending on <paramref name="dependsOn"/>.</summary>
    private static DirectoryInfo PluginFolder(string name, string dependsOn)
    {
        var dir = Directory.CreateTempSubdirectory("plugin");
        // In a $$ raw string, single braces stay literal and only {{...}} interpolates name and
        // dependsOn.
        var source = $$"""
            [Prism.Modularity.Module(ModuleName = "{{name}}")]
            [Prism.Modularity.ModuleDependency("{{dependsOn}}")]
            public class PluginModule : Prism.Modularity.IModule
            {
                public void RegisterTypes(Prism.Ioc.IContainerRegistry r) { }
                public void OnInitialized(Prism.Ioc.IContainerProvider p) { }
            }
            """;
        // Prism's assembly refers to base types through System.Runtime, which lives beside CoreLib
        // in the runtime folder.
        var runtime = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location)!, "System.Runtime.dll");
        // A unique name per call keeps assemblies from separate folders from clashing when loaded.
        var assemblyName = "Plugin" + Guid.NewGuid().ToString("N");
        var compilation = CSharpCompilation.Create(assemblyName, [CSharpSyntaxTree.ParseText(source)],
            [MetadataReference.CreateFromFile(runtime), MetadataReference.CreateFromFile(typeof(object).Assembly.Location),
             MetadataReference.CreateFromFile(typeof(IModule).Assembly.Location)],
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
        var result = compilation.Emit(Path.Combine(dir.FullName, assemblyName + ".dll"));
        Assert.True(result.Success, string.Join("\n", result.Diagnostics));
        return dir;
    }

    private static IReadOnlyList<ModuleInfo> Load(PluginOption option)
    {
        var catalog = new JukeDoX4ModuleCatalog(option);
        catalog.Initialize();
        return catalog.Modules.ToList();
    }

    [Fact]
    public void FindsModuleWithItsNameAndDependency()
    {
        var modules = Load(new PluginOption(null!, [PluginFolder("X", "Y")]));

        var module = Assert.Single(modules, m => m.ModuleName == "X");
        Assert.Equal(new[] { "Y" }, module.DependsOn);
        Assert.Equal(InitializationMode.WhenAvailable, module.InitializationMode);
        // ModuleType is the assembly-qualified type name: "PluginModule, Plugin" followed by the
        // generated assembly name.
        Assert.StartsWith("PluginModule, Plugin", module.ModuleType);
    }

    [Fact]
    public void OverrideFolderReplacesPluginFolders()
    {
        var modules = Load(new PluginOption(PluginFolder("Override", "Y"), [PluginFolder("Extra", "Y")]));

        Assert.Contains(modules, m => m.ModuleName == "Override");
        Assert.DoesNotContain(modules, m => m.ModuleName == "Extra");
    }

    [Fact]
    public void MissingFolderGivesNoModule()
    {
        var missing = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

        // A folder that does not exist gives an empty catalog rather than an exception.
        Assert.Empty(Load(new PluginOption(null!, [missing])));
    }
}
