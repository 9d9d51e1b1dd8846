/*
 * Splits one low-rate telemetry packet, which carries two header and data-word sets, into two
 * periodic telemetry packets. The first packet pairs HeaderInfo1 with DataWords and
 * PacketBaseSequence, and the second pairs HeaderInfo2 with DataWords2 and PacketBaseSequence2.
 * Aux data, data source, session key, data buffer id, message id and offload data are shared by
 * both.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Splitters;

internal sealed class LowRateTelemetryPacketInfoSplitter : IMessageBlockInfoSplitter<LowRateTelemetryPacketInfo, PeriodicTelemetryPacketInfo>
{
    public IReadOnlyList<PeriodicTelemetryPacketInfo> Split(LowRateTelemetryPacketInfo messageBlockInfo)
    {
        // Always returns exactly two packets in this order, with nothing checked or filtered.
        return new[]
        {
            new PeriodicTelemetryPacketInfo(messageBlockInfo.HeaderInfo1,
                messageBlockInfo.DataWords,
                messageBlockInfo.AuxDataInfo,
                messageBlockInfo.PacketBaseSequence,
                messageBlockInfo.DataSource,
                messageBlockInfo.SessionKey,
                messageBlockInfo.DataBufferId,
                messageBlockInfo.MessageId,
                messageBlockInfo.OffloadData),
            new PeriodicTelemetryPacketInfo(messageBlockInfo.HeaderInfo2,
                messageBlockInfo.DataWords2,
                messageBlockInfo.AuxDataInfo,
                messageBlockInfo.PacketBaseSequence2,
                messageBlockInfo.DataSource,
                messageBlockInfo.SessionKey,
                messageBlockInfo.DataBufferId,
                messageBlockInfo.MessageId,
                messageBlockInfo.OffloadData)
        };
    }
}
