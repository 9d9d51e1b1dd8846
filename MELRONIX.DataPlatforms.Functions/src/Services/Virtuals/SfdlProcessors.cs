using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;
using System;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary> Processors that are available within the virtual parameter syntax. </summary>
public class SfdlProcessors : IFdlProcessors
{
    /// <summary>
    /// Double machine epsilon is 2^-52, about 2.220446e-16; this constant is rounded to five
    /// significant digits, so it is slightly smaller than that.
    /// </summary>
    private const double EpsValue = 2.2204e-16;

    /// <summary> Gets the mathematical constant pi. </summary>
    /// <value> The mathematical constant pi. </value>
    /// <returns> pi. A double that represents the closest value to pi. </returns>
    public static double pi => Math.PI;

    /// <summary> Returns the absolute value. </summary>
    /// <param name="number"> Double floating-point number.</param>
    /// <returns> The double absolute value of a number. </returns>
    public static double abs(double number) => Math.Abs(number);

    /// <summary> Returns an integer portion of a divided by b.</summary>
    /// <param name="number">  A floating-point dividend</param>
    /// <param name="denominator">  A floating-point divisor</param>
    /// <returns> Integer quotient of numerator and denominator. </returns>
    public static double div(double number, double denominator)
    {
        // Convert.ToInt64 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4 before dividing;
        // it throws OverflowException for NaN or values beyond the long range.
        var intA = Convert.ToInt64(number);
        var intB = Convert.ToInt64(denominator);

        // Integer division truncates toward zero, for example 7.6 / 2.2 gives 8 / 2 = 4 and -7 / 2
        // gives -3. A divisor that rounds to zero throws DivideByZeroException.
        return Math.DivRem(intA, intB, out _);
    }

    /// <summary> Returns the constant e raised to a specified power. </summary>
    /// <param name="number">A floating-point power.</param>
    /// <returns> e raised to the power of a specified number. </returns>
    public static double exp(double number) => Math.Exp(number);

    /// <summary> Returns the largest integer less than or equal to a specified double-precision floating-point number.</summary>
    /// <param name="number">  A double-precision floating-point number.</param>
    /// <returns>  The largest integer less than or equal to a. </returns>
    public static double floor(double number) => Math.Floor(number);

    /// <summary> Returns the natural logarithm of a specified number. </summary>
    /// <param name="number">  The number whose natural logarithm is to be found.</param>
    /// <returns> The natural logarithm of number. </returns>
    public static double ln(double number) => Math.Log(number);

    /// <summary> Returns the base-10 logarithm of a specified number. </summary>
    /// <param name="number"> A number whose logarithm is to be found.</param>
    /// <returns> Returns the base-10 logarithm of d. </returns>
    public static double log(double number) => Math.Log10(number);

    /// <summary> Gets the fmod given the numerator and denominator. </summary>
    /// <param name="number"> The numerator. </param>
    /// <param name="denominator"> The denominator. </param>
    /// <returns> The remainder. </returns>
    public static double fmod(double number, double denominator) =>
        Math.IEEERemainder(number, denominator);

    /// <summary> Returns the largest of two numbers. </summary>
    /// <param name="x">  The first of two values to compare.</param>
    /// <param name="y">  The second of two values to compare.</param>
    /// <returns> x, if x is greater than y, y if x is less than y, or x if x and y are equal. </returns>
    public static double max(double x, double y) => Math.Max(x, y);

    /// <summary> Returns the calculated smaller number. </summary>
    /// <param name="x"> The first value to compare.</param>
    /// <param name="y"> The second value to compare.</param>
    /// <returns> The smaller number. </returns>
    public static double min(double x, double y) => Math.Min(x, y);

    /// <summary> The remainder when you divide dividend by divisor. </summary>
    /// <param name="number">Double value.</param>
    /// <param name="denominator">Double divisor.</param>
    /// <returns>The double modulo of the given values. </returns>
    public static double mod(double number, double denominator) => number % denominator;

    /// <summary> Returns a specified number raised to the specified power. </summary>
    /// <param name="number">  A floating-point base number.</param>
    /// <param name="power">  Double power.</param>
    /// <returns> Double d raised to the power p.</returns>
    public static double pow(double number, double power) => Math.Pow(number, power);

    /// <summary> Returns the square root of a specified number. </summary>
    /// <param name="number"> The number whose square root is to be found.</param>
    /// <returns> returns the square root of the given double. </returns>
    public static double sqrt(double number) => Math.Sqrt(number);

    /// <summary> Returns the machine epsilon for doubles (2.2204e-16). </summary>
    /// <returns> 2.2204e-16.</returns>
    /// <example>  This sample shows how to call the eps method.
    /// <code>
    /// double smallDouble = eps();
    /// </code>
    /// </example>
    public static double eps() => EpsValue;

    /// <summary> Returns the angle whose cosine is the specified number. </summary>
    /// <param name="number"> The number whose cosine is to be found.</param>
    /// <returns> The angle whose cosine is the specified number. </returns>
    public static double acos(double number) => Math.Acos(number);

    /// <summary> Returns the angle whose sine is the specified number.</summary>
    /// <param name="number">A floating-point number.
    /// <code>
    /// double a = asin(b);
    /// </code>
    /// </param>
    /// <returns> Angle whose sine is specified number. </returns>
    public static double asin(double number) => Math.Asin(number);

    /// <summary>Return tangent inverse of a specified angle. </summary>
    /// <param name="number">number.</param>
    /// <returns>tan inverse. </returns>
    public static double atan(double number) => Math.Atan(number);

    /// <summary>Return tangent inverse of a specified angle. </summary>
    /// <param name="y">The y coordinate of the point to return the angle for.</param>
    /// <param name="x">The x coordinate of the point to return the angle for.</param>
    /// <returns>tan inverse. </returns>
    public static double atan2(double y, double x) => Math.Atan2(y, x);

    /// <summary>Returns the cosine of a specified angle. </summary>
    /// <param name="number">A floating-point number representing an angle.</param>
    /// <returns>Cosine of the given number.</returns>
    public static double cos(double number) => Math.Cos(number);

    /// <summary>Returns the hyperbolic cosine of a specified angle.</summary>
    /// <param name="number">angle.</param>
    /// <returns>cosine.</returns>
    public static double cosh(double number) => Math.Cosh(number);

    /// <summary> Sine of a specified angle. </summary>
    /// <param name="number"> A floating-point number representing an angle </param>
    /// <returns> The double sine of the given number. </returns>
    public static double sin(double number) => Math.Sin(number);

    /// <summary> Returns the hyperbolic sine of a specified angle. </summary>
    /// <param name="number">  An angle, measured in radians. </param>
    /// <returns> The hyperbolic sine of a. </returns>
    public static double sinh(double number) => Math.Sinh(number);

    /// <summary> Returns the tangent of a specified angle. </summary>
    /// <param name="number">  An angle, measured in radians.</param>
    /// <returns> The tangent of a. </returns>
    public static double tan(double number) => Math.Tan(number);

    /// <summary> Returns the hyperbolic tangent of a specified angle. </summary>
    /// <param name="number">  An angle, measured in radians.</param>
    /// <returns>  The hyperbolic tangent of a.</returns>
    public static double tanh(double number) => Math.Tanh(number);

    /// <summary> Gets the value equal to the opposite case of the value provided. </summary>
    /// <param name="expression">The expression.</param>
    /// <returns> The opposite of the value. </returns>
    public static double not(bool expression) => Convert.ToDouble(!expression);

    /// <summary> Gets the value equal to the opposite case of the value provided. </summary>
    /// <param name="expression"> The expression. </param>
    /// <returns>
    /// The opposite of the value.
    /// </returns>
    public static double not(double expression) => not(Convert.ToBoolean(expression));

    /// <summary>
    /// Returns the bit in the pdaValue at the given 0 based index.
    /// </summary>
    /// <param name="pdaValue">The source data.</param>
    /// <param name="bit">The 0-based index of the requested bit.</param>
    /// <returns>0 or 1.</returns>
    public static double BitOfWord(double pdaValue, int bit)
    {
        // Zero, negatives, NaN and values at or above 2^64 (1.8446744073709552e+19) all fall
        // through and give 0, which also keeps Convert.ToUInt64 from throwing OverflowException.
        if (pdaValue > 0d && pdaValue < 1.8446744073709552e+19)
        {
            // Fractions are rounded half to even, so 5.5 becomes 6 before the bit is read.
            var word = Convert.ToUInt64(pdaValue);

            // Shift the value to the right 'bit' bits then AND with 1.
            return (double)((word >> bit) & 1);
        }

        // A bit index outside 0..63 is masked to its low six bits by the shift operator, so bit 64
        // reads bit 0.
        return 0;
    }

    /// <summary>
    /// Returns the bit in the pdaValue at the given 0 based index.
    /// </summary>
    /// <param name="pdaValue">The source data.</param>
    /// <param name="bit">The 0-based index of the requested bit.</param>
    /// <returns>0 or 1.</returns>
    public static double BitOfWord(double pdaValue, double bit) => BitOfWord(pdaValue, (int)bit);

    /// <summary> Leaves the value as is. </summary>
    /// <param name="value">Double value.</param>
    /// <returns> A double of the given value.</returns>
    public static double NoLog(double value) => value;
}
