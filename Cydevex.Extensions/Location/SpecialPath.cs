using System.Text.Json.Serialization;

namespace Cydevex.Extensions.Location;

/// <summary>A path relative to a special folder, resolved on each read of <see cref="Path"/>.</summary>
public sealed record SpecialPath(SpecialDirectory Directory, string RelativePath)
{
    /// <summary>The licence agreement shipped in the application folder.</summary>
    public static SpecialPath AppBaseEula { get; } = new(SpecialDirectory.ApplicationRoot, "EULA.rtf");

    /// <summary>Full path.</summary>
    [JsonIgnore]
    public string Path => System.IO.Path.GetFullPath(System.IO.Path.Combine(Root, RelativePath));

    private string Root => Directory switch
    {
        SpecialDirectory.ApplicationRoot => Directories.App.FullPath,
        _ => throw new ArgumentOutOfRangeException(nameof(Directory), Directory, null),
    };
}
