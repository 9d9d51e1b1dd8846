/*
 * Builds a row-data channel for one parameter from its tag block. The 32-bit address is joined
 * from two 16-bit halves and paired with the controller id. The channel key comes from that pair,
 * and the low bit of the tag flags is carried into the channel.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.Specifications.Core.Parsers;

public class RowChannelInfoParser : IRowChannelInfoParser
{
    /// <summary>
    /// Mask keeping only bit 0 of Flags: Flags 0x0003 gives 1, and 0x0002 gives 0.
    /// </summary>
    private const uint MeasurementHighByte = 0x0001U;

    public ChannelInfo Parse(EcuParam pgvParameter, uint channelId)
    {
        // The high word is shifted into the upper half: IdentHIWORD 0x0012 and IdentLOWORD 0x0034
        // give 0x00120034.
        uint address = ((uint)pgvParameter.MeasParam.IfDataBlobKpTagSm.IdentHIWORD << 16) |
                       pgvParameter.MeasParam.IfDataBlobKpTagSm.IdentLOWORD;

        var channelAddress = new ChannelAddress(pgvParameter.MeasParam.IfDataBlobKpTagSm.ControllerId, address);

        var channelInfo = new ChannelInfo
        (
            channelId,
            channelAddress.ParameterChannelKey,
            channelAddress,
            pgvParameter.MeasParam.Param.DataType,
            pgvParameter.MeasParam.Param.ByteOrder,
            StarProcessor.Core.Enumerations.ChannelDataSourceType.RowData,
            0,
            (byte)(pgvParameter.MeasParam.IfDataBlobKpTagSm.Flags & MeasurementHighByte),
            0,
            true
        );

        return channelInfo;
    }
}
