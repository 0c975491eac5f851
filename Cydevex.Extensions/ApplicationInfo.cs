using System.Reflection;

namespace Cydevex.Extensions;

/// <summary>Facts about the running application.</summary>
public static class ApplicationInfo
{
    /// <summary>Version of the entry assembly, or null when there is none.</summary>
    public static Version? MainAssemblyVersion => Assembly.GetEntryAssembly()?.GetName().Version;

    /// <summary>Path of the executable that started the process.</summary>
    public static string Exe => Environment.ProcessPath ?? Environment.GetCommandLineArgs()[0];
}
