/*
 * Wraps a directory path that is normalized to a full path without a trailing separator. Equality
 * and hashing compare that text, ignoring case on Windows and exactly elsewhere. Subdirectories
 * and files are built by combining a name onto it, and the type converts to and from string
 * implicitly.
 */
namespace Cydevex.Extensions.IO;

/// <summary>A directory, compared by its full path.</summary>
public sealed class DirectoryPath : IEquatable<DirectoryPath>
{
    private static readonly StringComparer Comparer =
        OperatingSystem.IsWindows() ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

    public DirectoryPath(string path)
    {
        // Trimming the separator makes C:\Data\ and C:\Data equal. A root such as C:\ keeps its
        // separator.
        FullPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
    }

    public string FullPath { get; }

    /// <summary>
    /// Path.Combine returns the name alone when the name is rooted, so passing an absolute path
    /// gives that path, not a child of this directory.
    /// </summary>
    public DirectoryPath GetSubDirectory(string name) => new(Path.Combine(FullPath, name));

    /// <summary>Creates the directory when missing.</summary>
    public DirectoryPath EnsureExists()
    {
        Directory.CreateDirectory(FullPath);
        return this;
    }

    public FilePath GetFile(string name) => new(Path.Combine(FullPath, name));

    public IEnumerable<FilePath> EnumerateFiles(string pattern, SearchOption option) =>
        Directory.EnumerateFiles(FullPath, pattern, option).Select(x => new FilePath(x));

    public bool Equals(DirectoryPath? other) => other is not null && Comparer.Equals(FullPath, other.FullPath);

    public override bool Equals(object? obj) => Equals(obj as DirectoryPath);

    public override int GetHashCode() => Comparer.GetHashCode(FullPath);

    public override string ToString() => FullPath;

    public static implicit operator DirectoryPath(string path) => new(path);

    public static implicit operator string(DirectoryPath path) => path.FullPath;
}
