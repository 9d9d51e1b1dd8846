/*
 * Implements IBaseConversionInfo holding numeric Values, matching StringValues and a DefaultValue
 * string, plus a name, units and a format string. The arrays are stored by reference as given,
 * without checks, and each instance gets a new random Guid.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class TextConversionInfo : IBaseConversionInfo
{
    public readonly string DefaultValue;

    public readonly string[] StringValues;
    public readonly double[] Values;

    public TextConversionInfo(string name, string units, string formatString, double[] values, string[] stringValues, string defaultValue)
    {
        Name = name;
        Units = units;
        FormatString = formatString;
        Values = values;
        StringValues = stringValues;
        DefaultValue = defaultValue;
        Id = Guid.NewGuid();
    }

    public Guid Id { get; }
    public string FormatString { get; }
    public string Name { get; }
    public string Units { get; }
}
