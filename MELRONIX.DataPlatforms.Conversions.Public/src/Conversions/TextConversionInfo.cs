using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions;

/// <summary>
/// A text conversion; values and texts are paired by index.
/// </summary>
public sealed class TextConversionInfo(
    string name,
    string units,
    string formatString,
    double[] values,
    string[] stringValues,
    string defaultValue) : IBaseConversionInfo
{
    public string Name { get; } = name;

    public string Units { get; } = units;

    public string FormatString { get; } = formatString;

    /// <summary>
    /// Values and StringValues are held by reference, and nothing here checks that their lengths
    /// match.
    /// </summary>
    public double[] Values { get; } = values;

    public string[] StringValues { get; } = stringValues;

    public string DefaultValue { get; } = defaultValue;
}
