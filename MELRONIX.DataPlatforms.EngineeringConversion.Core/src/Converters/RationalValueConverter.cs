/*
 * Converts a raw value into an engineering value by solving input = (C1·y² + C2·y + C3) / (C4·y² +
 * C5·y + C6) for the output y. The equation is rearranged as a quadratic in y whose coefficients
 * depend on the input. OneToOneConverter returns its input unchanged.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters;
using System;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal sealed class RationalValueConverter : BaseValueConverter
    {
        public readonly static RationalValueConverter OneToOneConverter = new RationalValueConverter("OneToOne", 0, 1, 0, 0, 0, 1);

        public readonly bool IsSimpleGainAndOffsetLinearConversion;
        public readonly double Coefficient1;
        public readonly double Coefficient2;
        public readonly double Coefficient3;
        public readonly double Coefficient4;
        public readonly double Coefficient5;
        public readonly double Coefficient6;

        public RationalValueConverter(string name, double coefficient1, double coefficient2, double coefficient3, double coefficient4, double coefficient5, double coefficient6) : base(name)
        {
            this.Coefficient1 = coefficient1;
            this.Coefficient2 = coefficient2;
            this.Coefficient3 = coefficient3;
            this.Coefficient4 = coefficient4;
            this.Coefficient5 = coefficient5;
            this.Coefficient6 = coefficient6;

            // The fast path applies when the equation reduces to input = (y + C3) / C6, that is y
            // = C6·input − C3.
            this.IsSimpleGainAndOffsetLinearConversion = Coefficient1 == 0 && Coefficient2 == 1 && Coefficient4 == 0 && Coefficient5 == 0;
        }

        public override double Convert(double input)
        {
            if (IsSimpleGainAndOffsetLinearConversion)
            {
                return Coefficient6 * input - Coefficient3;
            }
            else
            {
                var ax2 = Coefficient4 * input - Coefficient1; // ax2
                var bx = Coefficient5 * input - Coefficient2; // bx
                var c = Coefficient6 * input - Coefficient3; // c

                // With no squared term the equation is linear, so y = −c / bx, and a bx of zero
                // gives an infinity or NaN.
                if (ax2 == 0.0)
                {
                    return -(c) / (bx);
                }
                else
                {
                    // Uses q = −½(b + sign(b)·√(b² − 4ac)), which avoids subtracting nearly equal
                    // numbers, and a negative discriminant yields NaN. Example: ax2 = 1, bx = −3,
                    // c = 2 gives q = 2 and root 2 / 1 = 2.
                    var delta = -0.5 * (bx + (bx < 0 ? -1 : 1) * (Math.Sqrt(bx * bx - 4 * ax2 * c)));
                    var result = delta / ax2;
                    // Falls back to the other root, c / q, only when q / ax2 lands exactly on
                    // double.MaxValue or double.MinValue.
                    if (result == double.MaxValue || result == double.MinValue)
                    {
                        result = c / delta;
                    }
                    return result;
                }

            }
        }
    }
}
