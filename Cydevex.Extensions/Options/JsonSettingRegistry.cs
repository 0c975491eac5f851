using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Cydevex.Extensions.IO;
using Cydevex.Extensions.Location;

namespace Cydevex.Extensions.Options;

/// <summary>
/// Settings kept in one JSON file, <c>settings.json</c> under <see cref="Directories.UserAppLocal"/>,
/// one top-level property (section) per settings type, named by the type's name.
/// </summary>
public sealed class JsonSettingRegistry
{
    private static readonly Lock Gate = new();

    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter() },
    };

    private readonly FilePath _file = Directories.UserAppLocal.GetFile("settings.json");

    /// <summary>Reads the section of <typeparamref name="T"/>; a missing file or section gives <c>new T()</c>.</summary>
    public T Load<T>() where T : class, new()
    {
        lock (Gate)
        {
            return ReadRoot()?[typeof(T).Name]?.Deserialize<T>(SerializerOptions) ?? new T();
        }
    }

    /// <summary>Replaces the section of <typeparamref name="T"/> and keeps the other sections.</summary>
    public void Save<T>(T value) where T : class, new()
    {
        lock (Gate)
        {
            var root = ReadRoot() ?? new JsonObject();
            root[typeof(T).Name] = JsonSerializer.SerializeToNode(value, SerializerOptions);
            _file.EnsureParentDirectoryExists();
            File.WriteAllText(_file.GetWritePathOrThrow(), root.ToJsonString(SerializerOptions));
        }
    }

    private JsonObject? ReadRoot() =>
        _file.NotExists() ? null : JsonNode.Parse(File.ReadAllText(_file.GetReadPathOrThrow()))?.AsObject();
}
