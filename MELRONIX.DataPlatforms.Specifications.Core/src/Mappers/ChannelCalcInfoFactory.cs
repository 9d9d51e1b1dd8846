using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal static class ChannelCalcInfoFactory
{
    /// <summary>
    /// Summarises a parameter's channels into the rates of its synchro channels and flags for row
    /// and synchro channels.
    /// </summary>
    public static ChannelCalcInfo Create(BaseParameterInfo info)
    {
        var hasSynchroChannels = false;
        var hasRowDataChannels = false;
        var downSamplingRateList = new List<double>();
        foreach (var channel in info.ChannelInfos)
        {
            switch (channel.ChannelDataSourceType)
            {
                case ChannelDataSourceType.RowData:
                    hasRowDataChannels = true;
                    break;
                case ChannelDataSourceType.Synchro:
                    hasSynchroChannels = true;
                    // The interval is read as nanoseconds, so an interval of 10,000,000 gives 100
                    // per second; marker channels carry no interval and give no rate.
                    if (channel.Interval > 0)
                    {
                        downSamplingRateList.Add(1000000000.0 / (double)channel.Interval);
                    }
                    break;
            }
        }

        return new ChannelCalcInfo(downSamplingRateList, hasSynchroChannels, hasRowDataChannels);
    }
}
