using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions;

/// <summary>
/// A table conversion; raw and calibration values are paired by index.
/// </summary>
public sealed class TableConversionInfo(
    string name,
    string units,
    string formatString,
    double[] rawValues,
    double[] calibrationValues,
    bool interpolated) : IBaseConversionInfo
{
    public string Name { get; } = name;

    public string Units { get; } = units;

    public string FormatString { get; } = formatString;

    /// <summary>
    /// Both arrays are held by reference, and their lengths are not compared here. Pairing by index
    /// assumes they are equal.
    /// </summary>
    public double[] RawValues { get; } = rawValues;

    public double[] CalibrationValues { get; } = calibrationValues;

    public bool Interpolated { get; } = interpolated;
}
