/*
 * Status of a data value as a [Flags] enum whose zero value is Unspecified.
 */
using System;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

[Flags]
public enum DataStatus
{
    Unspecified = 0x0,
    Valid = 0x1,
    Missing = 0x2,
    Error = 0x3
}
