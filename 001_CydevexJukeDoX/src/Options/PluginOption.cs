/*
 * An immutable pair of one override plugin directory and a list of plugin directories.
 */
using System.IO;

namespace Cydevex.JukeDoX.Options
{
    public sealed record PluginOption(DirectoryInfo OverridePlugin, IReadOnlyList<DirectoryInfo> Plugins);
}
