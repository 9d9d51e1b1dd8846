/*
 * Converts between raw and calibrated values through parallel RawValues and CalibratedValues
 * arrays. Calculate clamps outside the raw range. Inside it, Calculate finds the first
 * neighbouring pair that brackets the input, then interpolates or picks the nearer entry.
 * CalculateRaw looks for an exact calibrated match, then for the first larger calibrated value.
 * Both are linear scans that rely on ascending order.
 */
using System;
using System.Linq;

using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

public class TableConversion : ConversionBase
{
    public TableConversion(string name, string units, string formatString, double[] rawValues, double[] calibratedValues, bool interpolated, ILogger logger) : base(name, units, formatString, logger)
    {
        if (rawValues is null)
        {
            throw new ArgumentNullException(nameof(rawValues));
        }

        if (calibratedValues is null)
        {
            throw new ArgumentNullException(nameof(calibratedValues));
        }

        if (rawValues.Length != calibratedValues.Length)
        {
            throw new ArgumentException("The length of elements in the parameters rawValues and calibratedValues must be the same.");
        }

        // Duplicate raw values are only logged as a warning, not rejected; Calculate then uses the
        // first bracketing pair it meets.
        CheckRawDataForDuplicates(rawValues);

        RawValues = rawValues;
        CalibratedValues = calibratedValues;
        Interpolated = interpolated;
    }

    /// <summary>
    /// Leaves both arrays null and skips every check, so they must be assigned, with equal lengths,
    /// before any conversion is used.
    /// </summary>
    internal TableConversion(string name, string? units, string? formatString, bool interpolated, ILogger logger) : base(name, units, formatString, logger)
    {
        Interpolated = interpolated;
    }

    public double[] CalibratedValues { get; set; }

    public bool Interpolated { get; set; }

    public double[] RawValues { get; set; }

    /// <summary>
    /// Counts calibrated entries only, and is zero when that array is null.
    /// </summary>
    public int TableSize => CalibratedValues?.Length ?? 0;

    public override double Calculate(double data)
    {
        // An empty table returns the input unchanged.
        if (RawValues.Length == 0)
        {
            return data;
        }

        // Inputs below the first raw value clamp to the first calibrated value, and those above
        // the last clamp to the last; there is no extrapolation.
        if (data < RawValues[0])
        {
            return CalibratedValues[0];
        }

        if (data > RawValues[^1])
        {
            return CalibratedValues[RawValues.Length - 1];
        }

        for (int i = 0; i < RawValues.Length - 1; i++)
        {
            // Raw table data is either increasing values or decreasing values.
            if (RawValues[i] <= data && RawValues[i + 1] >= data)
            {
                // Example with RawValues {0, 10}, CalibratedValues {100, 200} and data 4:
                // interpolated gives 140. Otherwise 4 - 0 = 4 is not above 10 - 4 = 6, so 100
                // wins; an exact midpoint also goes to the lower entry.
                return Interpolated ? Utilities.LinearInterpolate(RawValues[i], CalibratedValues[i], RawValues[i + 1], CalibratedValues[i + 1], data) : data - RawValues[i] <= RawValues[i + 1] - data ? CalibratedValues[i] : CalibratedValues[i + 1];
            }
        }

        // Reached when no neighbouring pair brackets the input, for example NaN, since every
        // comparison with NaN is false.
        return CalibratedValues[RawValues.Length - 1];
    }

    public override double CalculateRaw(double data)
    {
        // Attempt to find exact match.
        int rawArrayIndex = Array.IndexOf(CalibratedValues, data);
        // Array.IndexOf takes the first equal entry, so a repeated calibrated value maps to its
        // earliest raw value.
        if (rawArrayIndex != -1)
        {
            // Exact match found.
            return RawValues[rawArrayIndex];
        }

        // This is in case there are "next value" or "previous value" interpolation types.
        for (int i = 0; i < CalibratedValues.Length; i++)
        {
            // Example with the table above and data 140: interpolated gives 4, else the previous
            // raw entry 0. An input below the first calibrated value returns the first raw value.
            if (CalibratedValues[i] > data)
            {
                if (i == 0)
                {
                    return RawValues[i];
                }

                return Interpolated ? Utilities.LinearInterpolate(CalibratedValues[i - 1], RawValues[i - 1], CalibratedValues[i], RawValues[i], data) : RawValues[i - 1];
            }
        }

        // Inputs above every calibrated value return the last raw value.
        return RawValues[RawValues.Length - 1];
    }

    /// <summary>
    /// The copy reuses the same array instances, so changing an element through one conversion
    /// changes the other; the duplicate warning runs again.
    /// </summary>
    public override IValueConversion CreateCopy() => new TableConversion(Name, Units, FormatString, RawValues, CalibratedValues, Interpolated, Logger);

    internal void CheckRawDataForDuplicates(double[] rawData)
    {
        // Groups raw values by equality and warns once if any group has more than one member.
        if (rawData.GroupBy(i => i).Where(duplicate => duplicate.CountIsGreaterThan(1)).Select(duplicate => duplicate.Key).Any())
        {
            Logger.Warning($"TableConversion {Name} contains duplicate raw values");
        }
    }
}
