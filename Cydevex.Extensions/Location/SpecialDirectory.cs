namespace Cydevex.Extensions.Location;

/// <summary>Folders a <see cref="SpecialPath"/> can be relative to.</summary>
public enum SpecialDirectory
{
    /// <summary>The application folder (<see cref="Directories.App"/>).</summary>
    ApplicationRoot,
}
