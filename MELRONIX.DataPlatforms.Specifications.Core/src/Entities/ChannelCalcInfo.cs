/*
 * Holds a channel's sampling frequencies together with flags for including row and synchro data.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

internal class ChannelCalcInfo(List<double> frequencies, bool includesSynchroData, bool includesRowData)
{
    public readonly bool IncludesRowData = includesRowData;
    public readonly bool IncludesSynchroData = includesSynchroData;
    public readonly List<double> Frequencies = frequencies;
}
