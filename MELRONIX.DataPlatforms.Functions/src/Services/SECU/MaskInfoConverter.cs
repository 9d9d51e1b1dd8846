using System.Text.Json;
using System.Text.Json.Serialization;
using MELRONIX.DataPlatforms.Functions.Internal.SECU;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Converter implementation for Mask Info definitions.
/// </summary>
public class MaskInfoConverter : JsonConverter<IMaskInfo>
{
    /// <summary>
    /// Reads (or deserializes) the json string into an <see cref="IMaskInfo"/>.
    /// </summary>
    /// <param name="reader">Json reader utf8 encoded.</param>
    /// <param name="typeToConvert">The type to convert the json into, should ALWAYS BE MaskInfo.</param>
    /// <param name="options">The deserialize csharp options to use.</param>
    /// <returns>An IMaskInfo definition.</returns>
    /// <exception cref="System.InvalidOperationException">JSON string is missing a value. </exception>
    public override IMaskInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        using (var jsonDocument = JsonDocument.ParseValue(ref reader))
        {
            var root = jsonDocument.RootElement;
            // GetRawText never returns null, so the following check does not fire.
            var json = root.GetRawText();
            if (json == null)
            {
                throw new InvalidOperationException();
            }

            // The same options are passed again; MaskInfoConverter only applies to IMaskInfo, so
            // deserializing the concrete MaskInfo does not recurse into it.
            return JsonSerializer.Deserialize<MaskInfo>(json, options)!;
        }
    }

    /// <summary>
    /// Writes an <see cref="IMaskInfo"/> to the input writer as a Json object.
    /// </summary>
    /// <param name="writer">Utf8 encoded Json writer.</param>
    /// <param name="value">The Mask info to write to it.</param>
    /// <param name="options">The serialize options to use.</param>
    public override void Write(Utf8JsonWriter writer, IMaskInfo value, JsonSerializerOptions options)
    {
        // Serializing by runtime type writes the concrete members; passing IMaskInfo here would
        // call this converter again.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
