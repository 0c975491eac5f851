using System.Runtime.CompilerServices;

// The tests share LogManager's factory and the redirected user folder.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JukeDoX4.Tests;

static class TestEnvironment
{
    /// <summary>Points the user's local application data (XDG_DATA_HOME) at a fresh temp folder before any test runs.</summary>
    [ModuleInitializer]
    internal static void RedirectUserFolders() =>
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("JukeDoX4.Tests-").FullName);
}
