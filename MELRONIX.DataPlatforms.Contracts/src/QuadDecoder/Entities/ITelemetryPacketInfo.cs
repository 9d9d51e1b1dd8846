/*
 * Message block info for a telemetry packet that adds a packet base sequence, a data packet header
 * and the packet's data words.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

public interface ITelemetryPacketInfo : IMessageBlockInfo
{
    ulong PacketBaseSequence { get; }
    IDataPacketHeaderInfo HeaderInfo { get; }
    DataWords DataWords { get; }
}
