using System.Text.Json;
using System.Text.Json.Serialization;
using MELRONIX.DataPlatforms.Conversions.Public.Conversions;
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Converter implementation for Conversion Definitions.
/// </summary>
public class ConversionDefinitionConverter : JsonConverter<IConversionDefinition>
{
    /// <summary>
    /// Reads (or deserializes) the json string into an <see cref="IConversionDefinition"/>.
    /// </summary>
    /// <param name="reader"> Json reader utf8 encoded. </param>
    /// <param name="typeToConvert"> The type to convert the json into, should ALWAYS BE ConversionDefinition. </param>
    /// <param name="options"> The deserialize csharp options to use. </param>
    /// <returns> A Conversion definition. </returns>
    /// <exception cref="System.NotSupportedException">Unknown conversion type encountered.</exception>
    /// <exception cref="System.InvalidOperationException">Failed to deserialize conversion definition.</exception>
    public override IConversionDefinition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The whole object is buffered first so that Type can be read before Conversion, whatever
        // their order in the JSON.
        using (var jsonDocument = JsonDocument.ParseValue(ref reader))
        {
            var root = jsonDocument.RootElement;
            // GetProperty throws KeyNotFoundException when Type or Conversion is missing; matching
            // on the name is case-sensitive.
            var conversionType = root.GetProperty(nameof(ConversionDefinition.Type))
                .GetString();

            var conversionTypeProperty = root.GetProperty(nameof(ConversionDefinition.Conversion));
            // The type name chooses the concrete info class; a null or unknown name throws
            // NotSupportedException.
            IBaseConversionInfo? conversionInfo = conversionType switch
            {
                "Rational" => JsonSerializer.Deserialize<RationalConversionInfo>(conversionTypeProperty.GetRawText(), options),
                "Formula" => JsonSerializer.Deserialize<FormulaConversionInfo>(conversionTypeProperty.GetRawText(), options),
                "Table" => JsonSerializer.Deserialize<TableConversionInfo>(conversionTypeProperty.GetRawText(), options),
                "Text" => JsonSerializer.Deserialize<TextConversionInfo>(conversionTypeProperty.GetRawText(), options),
                _ => throw new NotSupportedException("Unknown conversion type: " + conversionType),
            };

            // A JSON null literal in Conversion deserializes to null, which is reported as
            // InvalidOperationException.
            return conversionInfo is null
                       ? throw new InvalidOperationException("Failed to deserialize conversion definition.")
                       : new ConversionDefinition(conversionType, conversionInfo);
        }
    }

    /// <summary>
    /// Writes an <see cref="IConversionDefinition"/> to the input writer as a Json object.
    /// </summary>
    /// <param name="writer"> Utf8 encoded Json writer. </param>
    /// <param name="value"> The conversion to write to it. </param>
    /// <param name="options"> The serialize options to use. </param>
    /// <exception cref="System.NotSupportedException">When the type is not known. Events should never get here.</exception>
    public override void Write(Utf8JsonWriter writer, IConversionDefinition value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        // Write emits Type before Conversion, matching the property names that Read looks up.
        writer.WriteString(nameof(ConversionDefinition.Type), value.Type);
        writer.WritePropertyName(nameof(ConversionDefinition.Conversion));
        // Each case serializes the concrete type so that its own properties are written, not only
        // the interface members.
        switch (value.Conversion)
        {
            case RationalConversionInfo rationalConversionInfo:
                JsonSerializer.Serialize(writer, rationalConversionInfo, options);
                break;
            case FormulaConversionInfo formulaConversionInfo:
                JsonSerializer.Serialize(writer, formulaConversionInfo, options);
                break;
            case TableConversionInfo tableConversionInfo:
                JsonSerializer.Serialize(writer, tableConversionInfo, options);
                break;
            case TextConversionInfo textConversionInfo:
                JsonSerializer.Serialize(writer, textConversionInfo, options);
                break;
            default:
                throw new NotSupportedException("Unknown type: " + value.GetType().Name);
        }

        writer.WriteEndObject();
    }
}
