/*
 * Builds a parser for two plugin options, reads them from the process's whole command line and
 * returns both values in a PluginOption.
 */
using System.CommandLine;
using System.CommandLine.Parsing;

namespace Cydevex.JukeDoX.Options;

public static class CommandLineOption
{
    private static readonly Option<DirectoryInfo> OverridePluginOption =
        new Option<DirectoryInfo>("--override-plugin")
        {
            Arity = ArgumentArity.ZeroOrOne
        };

    /// <summary>
    /// Several directories may follow one --plugins or -p token, so "-p a b" gives two entries.
    /// </summary>
    private static readonly Option<DirectoryInfo[]> PluginsOption =
        new Option<DirectoryInfo[]>(["--plugins", "-p"])
        {
            Arity = ArgumentArity.ZeroOrMore,
            AllowMultipleArgumentsPerToken = true
        };
    
    public static PluginOption GetPluginOption()
    {
        var rootCommand = new RootCommand("");
        rootCommand.AddOption(OverridePluginOption);
        rootCommand.AddOption(PluginsOption);
        
        // Parses Environment.CommandLine, which is the full raw command-line string, not the args
        // array passed to Main.
        ParseResult parseResult = new Parser(rootCommand).Parse(Environment.CommandLine);

        return new PluginOption(
            parseResult.GetValueForOption(OverridePluginOption),
            parseResult.GetValueForOption(PluginsOption));
    }
}
