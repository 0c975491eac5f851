/*
 * Builds a Prism module catalog from IModule implementations found in the entry assembly, the
 * application directory and a set of plugin directories. The constructor records the entry
 * assembly version and resolves the plugin directories from PluginOption. InnerLoad walks the
 * sources lazily in that order, applies Distinct, keeps modules whose assembly version matches the
 * entry assembly (all are kept in debug builds) and adds them to Items. Directory scanning goes
 * through a nested loader that loads each DLL not already loaded and builds a ModuleInfo from the
 * module and dependency attributes read through CustomAttributeData.
 */
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using Prism.Ioc;
using Prism.Modularity;
using Cydevex.Extensions.IO;
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Logging;
using Cydevex.Extensions.Share;
using Cydevex.JukeDoX.Options;
using Cydevex.SourceGenerators.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ZLogger;
using SIO = System.IO;

namespace Cydevex.JukeDoX;

/// <summary>
/// プラグインを読み込む
/// </summary>
[Logging("StaticLogger","_logger")]
public sealed class JukeDoX4ModuleCatalog : ModuleCatalog
{
    /// <summary>
    /// Filled once in the constructor; duplicate entries collapse according to DirectoryPath's
    /// equality.
    /// </summary>
    private readonly HashSet<DirectoryPath> _moduleDirectories;
    /// <summary>
    /// Null when there is no entry assembly or it has no version; Version.Equals(null) is false, so
    /// every module from a resolved assembly is then rejected in release builds.
    /// </summary>
    private readonly Version? _entryAssemblyVersion;

    /// <summary>
    /// Excluded from data-contract serialization.
    /// </summary>
    [IgnoreDataMember]
    private readonly ILogger<JukeDoX4ModuleCatalog> _logger = LogManager.CreateLogger<JukeDoX4ModuleCatalog>();


    [IgnoreDataMember]
    private static readonly ILogger StaticLogger = LogManager.CreateLogger("JukeDoX4ModuleCatalog");

    /// <summary>
    /// <see cref="JukeDoX4ModuleCatalog"/> クラスのインスタンスを初期化します。
    /// </summary>
    public JukeDoX4ModuleCatalog(PluginOption pluginOption)
    {
        _entryAssemblyVersion = Assembly.GetEntryAssembly()?.GetName().Version;

        _moduleDirectories = GetModuleDirectories(pluginOption).ToHashSet();
    }

    /// <summary>
    /// Lazy iterator, fully consumed by ToHashSet in the constructor. OverridePlugin replaces every
    /// other source, so only that one directory is scanned; otherwise each Plugins entry comes
    /// first, followed by the four fixed folders.
    /// </summary>
    private IEnumerable<DirectoryPath> GetModuleDirectories(PluginOption pluginOption)
    {
        if (pluginOption.OverridePlugin != null)
        {
            _logger.OnInformation()?
                .ZLogInformation($$"""プラグインディレクトリが上書きされています。{{pluginOption.OverridePlugin}}""");

            yield return pluginOption.OverridePlugin.FullName;
        }
        else
        {
            if (pluginOption.Plugins != null)
            {

                foreach (var optionPlugin in pluginOption.Plugins)
                {
                    _logger.OnInformation()?
                    .ZLogInformation($$"""追加のプラグインディレクトリ。{{optionPlugin}}""");

                    yield return optionPlugin.FullName;
                }
            }

            // Both singular and plural folder names are offered; ones that do not exist are
            // skipped by LoadModulesInDirectory.
            yield return SIO.Path.Combine(Directories.App, "plugin");
            yield return SIO.Path.Combine(Directories.App, "plugins");


            yield return SIO.Path.Combine(Directories.UserAppLocal, "plugin");
            yield return SIO.Path.Combine(Directories.UserAppLocal, "plugins");
        }

    }

    protected override void InnerLoad()
    {
        // ToArray runs the whole enumeration and filtering before Items is touched, so an
        // exception while scanning leaves Items unchanged.
        Items.AddRange(
            EnumerateModules()
                .Distinct()
                .Where(FilterModule).ToArray());
    }

    private bool FilterModule(ModuleInfo moduleInfo)
    {
        //デバッグ版はプラグインの施錠は行わない。
        if (Build.IsDebug)
        {
            return true;
        }
        try
        {
            // Resolves the assembly-qualified type name; if the type cannot be resolved the result
            // is null and the module is rejected below.
            Version? assemblyVersion = Type.GetType(moduleInfo.ModuleType)?.Assembly.GetName().Version;
            if (assemblyVersion == null)
            {
                _logger.OnError()?.ZLogError($$"""プラグインのバージョンが読み取れませんでした。""");
                return false;
            }

            if (assemblyVersion.Equals(_entryAssemblyVersion))
            {
                return true;
            }

            _logger.OnError()?.ZLogError($$"""プラグインのバージョンが、実行ファイルのバージョンと一致しませんでした。プラグインの読み込みを中止します。{{assemblyVersion}}, {{_entryAssemblyVersion}}""");
            return false;
        }
        catch (Exception e)
        {
            // Any failure while resolving the type is logged and only rejects this module instead
            // of stopping the catalog.
            _logger.OnError()?.ZLogError(e, $$"""{{e.Message}}""");

            return false;
        }
    }

    /// <summary>
    /// Modules are yielded in a fixed order: entry assembly first, then the application directory,
    /// then each configured directory.
    /// </summary>
    private IEnumerable<ModuleInfo> EnumerateModules()
    {
        foreach (var moduleInfo in GetModuleInEntryAssembly())
        {
            _logger.OnInformation()?.ZLogInformation($$"""モジュール{{moduleInfo.ModuleName}}""");
            yield return moduleInfo;
        }

        _logger.OnInformation()?.ZLogInformation($$"""{{Directories.App}}からプラグインを読み込みます。""");
        foreach (var moduleInfo in LoadModulesInDirectory(Directories.App))
        {
            _logger.OnInformation()?.ZLogInformation($$"""モジュール{{moduleInfo.ModuleName}}""");
            yield return moduleInfo;
        }

        foreach (var moduleDirectory in _moduleDirectories)
        {
            _logger.OnInformation()?.ZLogInformation($$"""{{moduleDirectory}}からプラグインを読み込みます。""");
            foreach (var moduleInfo in LoadModulesInDirectory(moduleDirectory))
            {
                _logger.OnInformation()?.ZLogInformation($$"""モジュール{{moduleInfo.ModuleName}}""");
                yield return moduleInfo;
            }
        }
    }

    /// <summary>
    /// エントリーアセンブリから<see cref="ModuleInfo"/>を列挙する。
    /// </summary>
    private IEnumerable<ModuleInfo> GetModuleInEntryAssembly()
    {
        // Null in some hosting scenarios, in which case the entry assembly contributes nothing.
        var assembly = Assembly.GetEntryAssembly();
        if (assembly == null)
        {
            yield break;
        }

        Type moduleType = typeof(IModule);

        foreach (Type type in assembly.GetTypes())
        {
            // Only concrete classes implementing IModule are taken; they get a default ModuleInfo
            // without attribute processing.
            if (!type.IsInterface && !type.IsAbstract && type.IsAssignableTo(moduleType))
            {
                yield return new ModuleInfo(type);
            }
        }
    }

    /// <summary>
    /// 対象ディレクトリからModuleInfoを読み込む。
    /// </summary>
    private ModuleInfo[] LoadModulesInDirectory(string modulePath)
    {
        // The directory value is converted to a string here and may be empty.
        if (string.IsNullOrEmpty(modulePath))
        {
            _logger.OnDebug()?.ZLogDebug($$"""パス{{modulePath}}が無効です。""");
            return [];
        }

        if (!SIO.Directory.Exists(modulePath))
        {
            _logger.OnDebug()?.ZLogDebug($$"""パス{{modulePath}}が存在しません。""");
            return [];
        }

        try
        {
            Type loaderType = typeof(InnerModuleInfoLoader);
            // Creates the loader in the current AppDomain by assembly location and type name; any
            // other result yields no modules.
            if (AppDomain.CurrentDomain.CreateInstanceFrom(loaderType.Assembly.Location, loaderType.FullName ?? "")?.Unwrap()
                    is not InnerModuleInfoLoader loader)
            {
                return [];
            }

            return loader.GetModuleInfos(modulePath);
        }
        catch (Exception ex)
        {
            // Every scanning failure, including attribute parse errors raised inside the loader,
            // is wrapped and rethrown, which aborts InnerLoad for all sources.
            throw new Exception("There was an error loading assemblies.", ex);
        }
    }


    private class InnerModuleInfoLoader : MarshalByRefObject
    {
        internal ModuleInfo[] GetModuleInfos(string path)
        {
            var directory = new SIO.DirectoryInfo(path);
            // The handler captures the scanned directory so dependencies are looked up beside the
            // plugin first.
            ResolveEventHandler resolveHandler = (sender, args) => OnReflectionOnlyResolve(args, directory);

            // Attached only for the duration of this scan and removed in the finally block.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolveHandler;
            Type? moduleType;

            try
            {
                // Takes IModule from the already loaded assembly with the same full name; First
                // throws if none matches, which the caller wraps.
                moduleType = AppDomain
                             .CurrentDomain.GetAssemblies()
                             .First(asm => asm.FullName == typeof(IModule).Assembly.FullName)
                             .GetType(typeof(IModule).FullName!);

                // The spread forces the lazy query to finish while the resolve handler is still
                // attached.
                return [.. GetNotAlreadyLoadedModuleInfos(directory, moduleType!)];
            }
            finally
            {
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolveHandler;
            }
        }

        /// <summary>
        /// Loads each file for reflection only; a missing file is skipped, while other exceptions
        /// propagate.
        /// </summary>
        internal void LoadAssemblies(IEnumerable<string> assemblies)
        {
            foreach (string file in assemblies)
            {
                try
                {
                    Assembly.ReflectionOnlyLoadFrom(file);
                }
                catch (SIO.FileNotFoundException)
                {
                    // Continue loading other assemblies even if an assembly can not be loaded
                }
            }
        }

        private static IEnumerable<ModuleInfo> GetNotAlreadyLoadedModuleInfos(SIO.DirectoryInfo directory, Type moduleType)
        {
            var loadedAssemblies = new List<Assembly>();

            // Dynamic assemblies are excluded because they have no file location to compare
            // against.
            Assembly[] alreadyLoadedAssemblies = AppDomain
                .CurrentDomain.GetAssemblies()
                .Where(p => !p.IsDynamic)
                .ToArray();

            // Skips any DLL whose file name matches, case-insensitively, the file name of an
            // already loaded assembly; when the application directory is scanned, the entry
            // assembly and loaded libraries are therefore not loaded again.
            foreach (SIO.FileInfo file in directory.GetFiles("*.dll")
                .Where(file => alreadyLoadedAssemblies.FirstOrDefault(assembly =>
                        string.Compare(SIO.Path.GetFileName(assembly.Location), file.Name,
                        StringComparison.OrdinalIgnoreCase) == 0) ==
                    null).ToList())
            {
                try
                {
                    // Full load into the current domain; non-.NET files raising
                    // BadImageFormatException are skipped.
                    loadedAssemblies.Add(Assembly.LoadFrom(file.FullName));
                }
                catch (BadImageFormatException)
                {
                    // Continue loading other assemblies even if an assembly can not be loaded
                }
            }
            // Only exported, non-abstract types assignable to IModule qualify; interfaces count as
            // abstract, so derived interfaces are excluded as well.
            return loadedAssemblies
                .SelectMany(assembly => assembly.GetExportedTypes()
                                        .Where(moduleType.IsAssignableFrom)
                                        .Where(t => t != moduleType)
                                        .Where(t => !t.IsAbstract)
                                        .Select(type => CreateModuleInfo(type)));
        }

        /// <summary>
        /// Reuses a reflection-only assembly with the same full name, then tries a same-named DLL
        /// in the plugin directory, and finally falls back to loading by name.
        /// </summary>
        private static Assembly? OnReflectionOnlyResolve(ResolveEventArgs args, SIO.DirectoryInfo directory)
        {
            Assembly? loadedAssembly =
                AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies()
                    .FirstOrDefault(asm => string.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase));

            if (loadedAssembly != null)
            {
                return loadedAssembly;
            }

            var assemblyName = new AssemblyName(args.Name);
            string dependentAssemblyFilename = SIO.Path.Combine(directory.FullName, assemblyName.Name + ".dll");

            if (SIO.File.Exists(dependentAssemblyFilename))
            {
                return Assembly.ReflectionOnlyLoadFrom(dependentAssemblyFilename);
            }

            return Assembly.ReflectionOnlyLoad(args.Name);
        }

        private static ModuleInfo CreateModuleInfo(Type type)
        {
            // Matches by type full name rather than type identity, so attribute data from another
            // load context still matches.
            bool Predicate(CustomAttributeData cad) => cad.Constructor.DeclaringType?.FullName == typeof(ModuleAttribute).FullName;

            IList<CustomAttributeData> attributes = CustomAttributeData.GetCustomAttributes(type);

            // Used unless the module attribute supplies a ModuleName.
            string moduleName = type.Name;

            var dependsOn = new List<string>();
            var onDemand = false;

            CustomAttributeData? moduleAttribute = attributes.FirstOrDefault(Predicate);
            if (moduleAttribute != null)
            {
                foreach (CustomAttributeNamedArgument argument in moduleAttribute.NamedArguments)
                {
                    var argumentName = argument.MemberInfo.Name;
                    // OnDemand and StartupLoaded both write onDemand, so the later named argument
                    // wins; OnDemand = true followed by StartupLoaded = true gives false.
                    switch (argumentName)
                    {
                        case nameof(ModuleAttribute.ModuleName):
                            {
                                if (argument.TypedValue.Value is string value)
                                {
                                    moduleName = value;
                                    break;
                                }

                                // A non-string value aborts the whole directory scan through the
                                // wrapping in LoadModulesInDirectory.
                                throw new InvalidCastException();
                            }
                        case nameof(ModuleAttribute.OnDemand):
                            {
                                if (argument.TypedValue.Value is true)
                                {
                                    onDemand = true;
                                    break;
                                }
                                if (argument.TypedValue.Value is false)
                                {
                                    onDemand = false;
                                    break;
                                }

                                throw new InvalidCastException();
                            }
                        case nameof(ModuleAttribute.StartupLoaded):
                            {
                                if (argument.TypedValue.Value is true)
                                {
                                    onDemand = false;
                                    break;
                                }
                                if (argument.TypedValue.Value is false)
                                {
                                    onDemand = true;
                                    break;
                                }

                                throw new InvalidCastException();
                            }
                        // Other named arguments are ignored.
                        default:
                            break;
                    }
                }
            }

            IEnumerable<CustomAttributeData> dependencyAttributes = CustomAttributeData.GetCustomAttributes(type)
                .Where(cad => cad.Constructor.DeclaringType?.FullName == typeof(ModuleDependencyAttribute).FullName);
            foreach (var dependencyAttribute in dependencyAttributes)
            {
                string dependentModule;

                // Only the first constructor argument is read and it must be a string; any other
                // value throws.
                if (dependencyAttribute.ConstructorArguments[0].Value is string argument)
                {
                    dependentModule = argument;
                }
                else
                {
                    throw new InvalidCastException();
                }

                dependsOn.Add(dependentModule);
            }

            // Ref records the assembly's escaped code base; onDemand false maps to WhenAvailable.
            var moduleInfo = new ModuleInfo(moduleName, type.AssemblyQualifiedName)
            {
                InitializationMode = onDemand
                    ? InitializationMode.OnDemand
                    : InitializationMode.WhenAvailable,
                Ref = type.Assembly.EscapedCodeBase
            };
            moduleInfo.DependsOn.AddRange(dependsOn);
            return moduleInfo;
        }
    }

}
