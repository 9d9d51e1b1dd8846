using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal static class ChannelCalcInfoFactory
{
    /// <summary>
    /// Summarises a parameter's channels into down-sampling rates and flags for calculated and
    /// user-defined channels.
    /// </summary>
    public static ChannelCalcInfo Create(BaseParameterInfo info)
    {
        var hasPeriodicChannels = false;
        var hasUserDefinedChannels = false;
        var downSamplingRateList = new List<double>();
        foreach (var channel in info.ChannelInfos)
        {
            switch (channel.ChannelDataSourceType)
            {
                case ChannelDataSourceType.UserDefined:
                    hasUserDefinedChannels = true;
                    break;
                case ChannelDataSourceType.Calc:
                    hasPeriodicChannels = true;
                    break;
                case ChannelDataSourceType.Row:
                    // The interval is read as nanoseconds, so an interval of 10,000,000 gives 100
                    // per second; a zero interval gives positive infinity, not an exception.
                    downSamplingRateList.Add(1000000000.0 / (double)channel.Interval);
                    break;
            }
        }

        var channelCalcInfo = new ChannelCalcInfo(downSamplingRateList, hasPeriodicChannels, hasUserDefinedChannels);

        return channelCalcInfo;
    }
}
