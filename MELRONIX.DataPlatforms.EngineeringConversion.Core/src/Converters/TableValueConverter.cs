/*
 * Maps raw values to calibrated values through a table of paired points. It either takes the
 * nearer point or interpolates linearly between the two points that bracket the input. Inputs
 * outside the table clamp to its first or last calibrated value, and an empty table passes the
 * input through. The clamping and the scan expect rawValues in ascending order, and the scan uses
 * the first bracketing pair it finds.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters;
using MELRONIX.DataPlatforms.Core;
using System;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    /// <summary>
    /// Lookup-table value converter
    /// </summary>
    internal sealed class TableValueConverter : BaseValueConverter
    {
        private readonly double[] rawValues;

        private readonly double[] calibratedValues;

        private readonly bool interpolated;

        /// <summary>
        /// Constructor for Lookup-table
        /// </summary>
        /// <param name="name"></param>
        /// <param name="rawValues"></param>
        /// <param name="calibratedValues"></param>
        /// <param name="interpolated"></param>
        public TableValueConverter(string name, double[] rawValues, double[] calibratedValues, bool interpolated)
            : base(name)
        {
            // Only the lengths are checked, and both arrays are kept by reference.
            if (rawValues.Length != calibratedValues.Length)
                throw new BusinessException("Raw and calibrated values should have equal number of elements");

            this.rawValues = rawValues;
            this.calibratedValues = calibratedValues;
            this.interpolated = interpolated;
        }

        /// <summary>
        /// Convert the raw number into a calibrated number by using a lookup-table
        /// </summary>
        /// <param name="input">The value to convert</param>
        /// <returns>The converted value</returns>
        public override double Convert(double input)
        {
            if (rawValues.Length == 0)
            {
                return input;
            }

            if (input < rawValues[0])
            {
                return calibratedValues[0];
            }

            if (input > rawValues[rawValues.Length - 1])
            {
                return calibratedValues[rawValues.Length - 1];
            }

            for (int i = 0; i < rawValues.Length - 1; i++)
            {
                if (rawValues[i] <= input && rawValues[i + 1] >= input)
                {
                    if (interpolated)
                    {
                        return LinearInterpolate(rawValues[i], calibratedValues[i], rawValues[i + 1], calibratedValues[i + 1], input);
                    }

                    // Without interpolation the nearer point wins, and a tie goes to the lower
                    // one. Example: with points 10 and 20, input 15 returns calibratedValues[i]
                    // and input 16 returns calibratedValues[i + 1].
                    return input - rawValues[i] <= rawValues[i + 1] - input ? calibratedValues[i] : calibratedValues[i + 1];
                }
            }

            // Reached only when no pair brackets the input, such as a NaN input or a table not in
            // ascending order.
            return calibratedValues[rawValues.Length - 1];
        }

        private static double LinearInterpolate(double time0, double value0, double time1, double value1, double timeRequired)
        {
            double timeDiff = time1 - time0;

            // Two equal raw points would divide by zero, so the side is chosen by comparison
            // instead.
            if (Math.Abs(timeDiff - 0) < Double.Epsilon)
                return timeRequired <= time0 ? value0 : value1;

            // Example: between (0, 0) and (10, 100), input 4 gives 0 + 4·100 / 10 = 40.
            return value0 + (timeRequired - time0) * (value1 - value0) / timeDiff;
        }
    }
}
