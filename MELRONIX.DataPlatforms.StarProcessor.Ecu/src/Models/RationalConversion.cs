using System;
using System.Runtime.CompilerServices;

using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

/// <summary>
/// Rational conversion defined by six coefficients; Calculate solves for the engineering value and
/// CalculateRaw evaluates the ratio of two quadratics in the engineering value.
/// </summary>
public sealed class RationalConversion : ConversionBase
{
    private readonly bool isSimpleGainAndOffsetLinearConversion;

    public RationalConversion(string name, string units, string formatString, double coefficient1, double coefficient2, double coefficient3, double coefficient4, double coefficient5, double coefficient6, ILogger logger) : base(name, units, formatString, logger)
    {
        Coefficient1 = coefficient1;
        Coefficient2 = coefficient2;
        Coefficient3 = coefficient3;
        Coefficient4 = coefficient4;
        Coefficient5 = coefficient5;
        Coefficient6 = coefficient6;

        // Computed once here so Calculate can skip the quadratic path on every sample; the
        // coefficients are read-only, so the flag never goes stale.
        isSimpleGainAndOffsetLinearConversion = IsSimpleGainAndOffsetLinearConversion();
    }

    public double Coefficient1 { get; }

    public double Coefficient2 { get; }

    public double Coefficient3 { get; }

    public double Coefficient4 { get; }

    public double Coefficient5 { get; }

    public double Coefficient6 { get; }

    /// <summary>
    /// Coefficients 0,1,0,0,0,1 make Calculate return data * 1 - 0, so the value passes through
    /// unchanged.
    /// </summary>
    public static RationalConversion CreateSimple1To1Conversion(string name, string units, string format, ILogger logger) => new(name, units, format, 0, 1, 0, 0, 0, 1, logger);

    /// <summary>https://en.wikipedia.org/wiki/Vendor-Independent_File_Format</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override double Calculate(double data)
    {
        // With a = d = e = 0 and b = 1, the general form reduces to (x - c) / f, so Calculate is
        // data * f - c. For example, f = 2 and c = 10 turn 30 into 50.
        if (isSimpleGainAndOffsetLinearConversion)
        {
            return data * Coefficient6 - Coefficient3;
        }

        // General quadratic formula: aX² + bX + c = 0
        // X = (-b (+ or -) sqrt((-b)² - 4ac)) / 2a
        var a = Coefficient4 * data - Coefficient1;
        var b = Coefficient5 * data - Coefficient2;
        var c = Coefficient6 * data - Coefficient3;

        // When the quadratic term drops out, the root is -c / b; a zero b gives an infinity or NaN
        // here rather than an exception.
        if (a == 0) // Just linear (bX + c = 0)
        {
            return -c / b;
        }

        // Note that VIFF allows for positive and negative values for calculation. FDS does not need this permission and so we constrain the calculation to a positive value.
        // result = (-b + sqrt(b² - 4ac)) / 2a
        // But alternative calculation gives the same answer and prevents a divide by zero, i.e.:-
        double result = -0.5 * (b + (b < 0 ? -1 : 1) * Math.Sqrt(b * b - 4 * a * c));
        // When result is zero the division yields an infinity rather than MaxValue, so the
        // fallback below is not reached in that case.
        double calc_result = result / a;
        if (calc_result == double.MaxValue || calc_result == double.MinValue)
        {
            calc_result = c / result;
        }

        return calc_result;
    }

    public override double CalculateRaw(double data)
    {
        if (isSimpleGainAndOffsetLinearConversion)
        {
            // This is the exact inverse of the simple path: (c + y) / f. For example, with c = 10,
            // f = 2 and y = 50, it gives 30.
            return (Coefficient3 + data) / Coefficient6;
        }

        // General quadratic formula (inverse): (aX² + bX + c) / (dX² + eX + f)
        var denominator = Coefficient4 * data * data + Coefficient5 * data + Coefficient6;
        // A zero denominator returns 0 rather than an infinity.
        return denominator == 0 ? 0 : (Coefficient1 * data * data + Coefficient2 * data + Coefficient3) / denominator;
    }

    public override IValueConversion CreateCopy() => new RationalConversion(Name, Units, FormatString, Coefficient1, Coefficient2, Coefficient3, Coefficient4, Coefficient5, Coefficient6, Logger);

    private bool IsSimpleGainAndOffsetLinearConversion() => Coefficient1 == 0 && Coefficient2 == 1 && Coefficient4 == 0 && Coefficient5 == 0;
}
