/*
 * Holds the five ushort values DayHour, MinSec, RevisionHigh, RevisionLow and YearMonth of a
 * controller code id, each set once by the constructor and exposed through get-only properties,
 * with no validation.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class ControllerCodeIdInfo
{
    public ControllerCodeIdInfo(ushort dayHour, ushort minSec, ushort revisionHigh, ushort revisionLow, ushort yearMonth)
    {
        DayHour = dayHour;
        MinSec = minSec;
        RevisionHigh = revisionHigh;
        RevisionLow = revisionLow;
        YearMonth = yearMonth;
    }

    public ushort DayHour { get; }
    public ushort MinSec { get; }
    public ushort RevisionHigh { get; }
    public ushort RevisionLow { get; }
    public ushort YearMonth { get; }
}
