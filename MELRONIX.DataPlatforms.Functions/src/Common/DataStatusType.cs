/*
 * Bit flags stored in a ushort, where each member other than Missing is its own bit, so members
 * combine with bitwise OR; for example, Sample | Gap is 129.
 */
using System;

namespace MELRONIX.DataPlatforms.Functions.Common;

[Flags]
public enum DataStatusType : ushort
{
    /// <summary>
    /// Zero means that no bit is set, so HasFlag(Missing) is true for every value; test for it with
    /// equality instead.
    /// </summary>
    Missing      = 0,
    Sample       = 1,
    Default      = 2,   // 1 << 1
    BeforeStart  = 4,   // 1 << 2
    AfterEnd     = 8,   // 1 << 3
    Incomplete   = 16,  // 1 << 4
    Interpolated = 32,  // 1 << 5
    Pending      = 64,  // 1 << 6
    Gap          = 128, // 1 << 7
}
