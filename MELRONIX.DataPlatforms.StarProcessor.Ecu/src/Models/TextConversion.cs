/*
 * Holds a value-to-text mapping: parallel Values and StringValues arrays plus a DefaultValue. The
 * constructor checks that both arrays are non-null and equal in length; the public setters check
 * nothing. Both numeric conversions return their input unchanged, so the mapping is carried as
 * data and not applied by these methods.
 */
using System;

using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

public class TextConversion : ConversionBase
{
    public TextConversion(string name, string units, string formatString, double[] values, string[] stringValues, string defaultValue, ILogger logger) : base(name, units, formatString, logger)
    {
        if (values == null)
        {
            throw new ArgumentNullException(nameof(values));
        }
        if (stringValues == null)
        {
            throw new ArgumentNullException(nameof(stringValues));
        }
        if (values.Length != stringValues.Length)
        {
            throw new ArgumentException("The length of elements in the parameters values and stringValues must be the same.");
        }

        DefaultValue = defaultValue;
        Values = values;
        StringValues = stringValues;
    }

    public string DefaultValue { get; set; }

    public string[] StringValues { get; set; }

    /// <summary>
    /// Size comes from Values, and is zero if Values is later set to null.
    /// </summary>
    public int TableSize => Values?.Length ?? 0;

    public double[] Values { get; set; }

    /// <summary>
    /// Same as calling the constructor with these arguments.
    /// </summary>
    public static TextConversion Create(string name, string units, string formatString, double[] values, string[] stringValues, string defaultValue, ILogger logger) => new(name, units, formatString, values, stringValues, defaultValue, logger);

    public override double Calculate(double data) => data;

    public override double CalculateRaw(double data) => data;

    /// <summary>
    /// Copies share the Values and StringValues arrays with the source.
    /// </summary>
    public override IValueConversion CreateCopy() => new TextConversion(Name, Units, FormatString, Values, StringValues, DefaultValue, Logger);
}
