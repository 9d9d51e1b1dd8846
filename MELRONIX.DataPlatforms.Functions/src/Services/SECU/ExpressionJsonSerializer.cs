using System.Text.Json;
using System.Text.Json.Serialization;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Serializes SECU IMetricExpressions into their Json equivalents.
/// </summary>
public sealed class ExpressionJsonSerializer : IExpressionJsonSerializer
{
    /// <summary>
    /// The two converters handle the interface-typed members of Expression, which System.Text.Json
    /// cannot create on its own.
    /// </summary>
    private readonly JsonSerializerOptions options = new()
    {
        WriteIndented = false,
        IncludeFields = true,
        Converters =
            {
                new ConversionDefinitionConverter(),
                new MaskInfoConverter(),
            },
    };

    /// <summary>
    /// Deserializes the supplied JSON into an <see cref="IExpression"/>.
    /// </summary>
    /// <param name="json">The JSON presenting the serialized version of an <see cref="IExpression"/>.</param>
    /// <returns>A <see cref="IExpression"/> object.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown when the JSON could not be deserialized.</exception>
    public IExpression Deserialize(string json) =>
        JsonSerializer.Deserialize<Expression>(json, this.options)
        ?? throw new InvalidOperationException($"Failed to deserialize '{json}'");

    /// <summary>
    /// Serializes the <see cref="IExpression"/> to a Json string.
    /// </summary>
    /// <param name="expression">The <see cref="IExpression"/> to serialize to JSON.</param>
    /// <returns>The SECU expression as a JSON string.</returns>
    public string Serialize(IExpression expression) =>
        JsonSerializer.Serialize(expression, this.options);
}
