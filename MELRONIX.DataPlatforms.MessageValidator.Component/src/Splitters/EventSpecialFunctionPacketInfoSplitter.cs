/*
 * Splits one special-function event packet into two event packet blocks, one for each event info
 * it carries. Both blocks share the packet's aux data, data source, session key, data buffer id,
 * message id and offload data, so they differ only in their event info. The first event info
 * always comes first.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Splitters;

internal sealed class EventSpecialFunctionPacketInfoSplitter : IMessageBlockInfoSplitter<EventSpecialFunctionPacketInfo, EventPacketBlockInfo>
{
    public IReadOnlyList<EventPacketBlockInfo> Split(EventSpecialFunctionPacketInfo messageBlockInfo)
    {
        // Always returns exactly two blocks. Neither event info is checked before it is wrapped.
        return new[]
        {
            new EventPacketBlockInfo(new Contracts.MessageValidator.Entities.Infos.EventPacketInfo(messageBlockInfo.EventInfo1,
                messageBlockInfo.AuxDataInfo,
                messageBlockInfo.DataSource,
                messageBlockInfo.SessionKey,
                messageBlockInfo.DataBufferId,
                messageBlockInfo.MessageId,
                messageBlockInfo.OffloadData)),

            new EventPacketBlockInfo(new Contracts.MessageValidator.Entities.Infos.EventPacketInfo(messageBlockInfo.EventInfo2,
                messageBlockInfo.AuxDataInfo,
                messageBlockInfo.DataSource,
                messageBlockInfo.SessionKey,
                messageBlockInfo.DataBufferId,
                messageBlockInfo.MessageId,
                messageBlockInfo.OffloadData))
        };
    }
}
