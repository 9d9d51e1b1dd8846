/*
 * Straight-line interpolation between two points: (0, 100) and (10, 200) at 4 give 100 + 4 * 100 /
 * 10 = 140.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

internal class Utilities
{
    public static double LinearInterpolate(double time0, double value0, double time1, double value1, double timeRequired)
    {
        double timeSpan = time1 - time0;
        // Equal x values would divide by zero, so the result steps instead: at or below time0
        // gives value0, anything else value1.
        if (Math.Abs(timeSpan - 0) < double.Epsilon)
        {
            // This compares the requested x against time0.
            return timeRequired <= time0 ? value0 : value1;
        }

        return value0 + (timeRequired - time0) * (value1 - value0) / timeSpan;
    }
}
