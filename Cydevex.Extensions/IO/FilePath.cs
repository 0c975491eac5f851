namespace Cydevex.Extensions.IO;

/// <summary>A file path; <see cref="FullPath"/> is null when the given path was null or empty.</summary>
public sealed class FilePath
{
    public FilePath(string? path)
    {
        FullPath = string.IsNullOrEmpty(path) ? null : Path.GetFullPath(path);
    }

    public string? FullPath { get; }

    public void EnsureParentDirectoryExists()
    {
        var parent = Path.GetDirectoryName(GetWritePathOrThrow());
        if (!string.IsNullOrEmpty(parent))
        {
            Directory.CreateDirectory(parent);
        }
    }

    public bool NotExists() => FullPath is null || !File.Exists(FullPath);

    /// <summary>The path to write to; throws when there is none or a directory has that path.</summary>
    public string GetWritePathOrThrow()
    {
        if (FullPath is null)
        {
            throw new InvalidOperationException("The file path is empty.");
        }
        if (Directory.Exists(FullPath))
        {
            throw new IOException($"{FullPath} is a directory.");
        }
        return FullPath;
    }

    /// <summary>The path to read from; throws when the file cannot be opened for reading.</summary>
    public string GetReadPathOrThrow()
    {
        if (FullPath is null)
        {
            throw new InvalidOperationException("The file path is empty.");
        }
        using var stream = new FileStream(FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        return FullPath;
    }

    public override string ToString() => FullPath ?? string.Empty;

    public static explicit operator FilePath(string? path) => new(path);
}
