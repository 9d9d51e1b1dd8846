/*
 * Contract that builds a ChannelInfo from one EcuParam and a caller-supplied uint channel id.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IRowChannelInfoParser
    {
        ChannelInfo Parse(EcuParam pgvParameter, uint channelId);
    }
}
