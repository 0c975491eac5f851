using Cydevex.Extensions.IO;

namespace Cydevex.Extensions.Location;

/// <summary>Well-known folders, computed on each access.</summary>
public static class Directories
{
    /// <summary>The application folder.</summary>
    public static DirectoryPath App => new(AppContext.BaseDirectory);

    /// <summary>This application's folder under the user's local application data.</summary>
    public static DirectoryPath UserAppLocal =>
        new(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cydevex", "JukeDoX4"));

    /// <summary>The user's desktop.</summary>
    public static DirectoryPath UserDesktop => new(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
}
