namespace Cydevex.Extensions.Diagnostics;

/// <summary>The debug switch given on the command line.</summary>
public static class DebugKey
{
    /// <summary>True when the process was started with <c>-force</c>.</summary>
    public static bool IsDebug =>
        Environment.GetCommandLineArgs().Skip(1).Any(x => string.Equals(x, "-force", StringComparison.OrdinalIgnoreCase));
}
