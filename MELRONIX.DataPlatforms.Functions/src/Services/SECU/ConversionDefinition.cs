using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// A conversion with the name of its kind (Rational, Formula, Table or Text).
/// </summary>
public sealed class ConversionDefinition(string type, IBaseConversionInfo conversion) : IConversionDefinition
{
    public string Type { get; } = type;

    public IBaseConversionInfo Conversion { get; } = conversion;
}
