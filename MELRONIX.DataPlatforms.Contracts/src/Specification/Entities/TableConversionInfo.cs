/*
 * Implements IBaseConversionInfo with an array of raw values, an array of calibration values and
 * an interpolation flag, plus a name, units and a format string. Both arrays are stored by
 * reference exactly as given; the constructor neither compares their lengths nor sorts them. Each
 * instance gets a new random Guid.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class TableConversionInfo : IBaseConversionInfo
{
    public readonly double[] CalibrationValues;
    public readonly bool Interpolated;
    public readonly double[] RawValues;

    public TableConversionInfo(string name,
                               string units,
                               string formatString,
                               double[] rawValues,
                               double[] calibrationValues,
                               bool interpolated)
    {
        Name = name;
        Units = units;
        FormatString = formatString;
        RawValues = rawValues;
        CalibrationValues = calibrationValues;
        Interpolated = interpolated;
        Id = Guid.NewGuid();
    }

    public Guid Id { get; }
    public string FormatString { get; }
    public string Name { get; }
    public string Units { get; }
}
