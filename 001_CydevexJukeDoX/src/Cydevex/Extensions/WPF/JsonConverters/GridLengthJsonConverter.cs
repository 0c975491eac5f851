using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace Cydevex.Extensions.WPF.JsonConverters;

/// <summary>
/// Writes a <see cref="GridLength"/> as its XAML text ("200", "Auto", "2*") and reads it back.
/// </summary>
public sealed class GridLengthJsonConverter : JsonConverter<GridLength>
{
    private static readonly GridLengthConverter Converter = new();

    public override GridLength Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        (GridLength)Converter.ConvertFromInvariantString(reader.GetString()!)!;

    public override void Write(Utf8JsonWriter writer, GridLength value, JsonSerializerOptions options) =>
        writer.WriteStringValue(Converter.ConvertToInvariantString(value));
}
