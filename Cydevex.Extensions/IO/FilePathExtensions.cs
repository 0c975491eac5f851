/*
 * Lets any string become a FilePath. A null or empty string gives a FilePath whose FullPath is
 * null.
 */
namespace Cydevex.Extensions.IO;

public static class FilePathExtensions
{
    public static FilePath AsFilePath(this string path) => new(path);
}
