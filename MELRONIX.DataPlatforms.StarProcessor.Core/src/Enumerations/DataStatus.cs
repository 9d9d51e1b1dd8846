/*
 * Each status is a single combinable bit; Missing is 0, meaning no bit is set, and e.g. Sample |
 * Interpolated is 33.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    [Flags]
    public enum DataStatus : ushort
    {
        Missing = 0,
        Sample = 1 << 0,
        Default = 1 << 1,
        BeforeStart = 1 << 2,
        AfterEnd = 1 << 3,
        Incomplete = 1 << 4,
        Interpolated = 1 << 5,
        Pending = 1 << 6,
        Gap = 1 << 7
    }
}
