/*
 * Turns one validated CAN packet into one or two CanPacketDto records. CanStandardInfo reads the
 * data words first to classify the packet. A standard packet yields a primary frame and, when one
 * is present, a secondary frame; any other packet is decoded by CanEnhancedInfo as a single
 * extended frame. Each record carries the bus, identifier, payload, direction and a Unix-epoch
 * nanosecond timestamp taken from the packet's base epoch, plus the packet's source, session,
 * buffer and message identifiers. Exceptions are logged, and any records already built are
 * returned.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

public class CanPacketInfoParser : ICanPacketInfoParser
{
    private readonly ILogger              logger;
    private readonly ITimestampUtilities  timestampUtilities;

    public CanPacketInfoParser(ILogger logger, ITimestampUtilities timestampUtilities)
    {
        this.logger             = logger;
        this.timestampUtilities = timestampUtilities;
    }

    public IReadOnlyList<CanPacketDto> Parse(ValidatedCanPacketInfo obj)
    {
        var result = new List<CanPacketDto>();
        try
        {
            // The container is disposed when the try block ends, after every DTO has been built
            // from its contents.
            using var container  = obj;
            var canPacketInfo    = obj.CanPacketInfo;
            var dataWords        = canPacketInfo.DataWords;
            var basesSeq         = canPacketInfo.PacketBaseSequence;
            var c1               = new CanStandardInfo(dataWords);
                
            if (c1.Type == CanPacketType.Standard)
            {
                c1.Initialise();
                var c1Id       = c1.GetCanId(CanPacketIndex.Primary);
                var c1Message  = c1.ReadMessage(CanPacketIndex.Primary);
                var pktOne     = new CanPacketDto(c1.CanBus, c1Id, c1Message, c1.TxRx1, 
                    timestampUtilities.AdjustLocalTimestampToUnixEpochNs(canPacketInfo.AuxDataInfo.TimestampBaseEpoch, basesSeq), canPacketInfo.DataSource, canPacketInfo.SessionKey, 
                    string.Empty, canPacketInfo.DataBufferId, canPacketInfo.MessageId, obj.OffloadData);
                result.Add(pktOne);

                var c2Id      = c1.GetCanId(CanPacketIndex.Secondary);
                var c2Message = c1.ReadMessage(CanPacketIndex.Secondary);
                // An identifier of zero or an empty payload means there is no second frame, so
                // only the primary record is returned.
                if ((c2Id == 0) || (c2Message.Length == 0))
                {
                    return result;
                }

                // The second frame's timestamp is the base sequence plus the value from GetOffset,
                // while the first frame uses the base sequence alone.
                var offset2  = basesSeq + c1.GetOffset();
                var pktTwo   = new CanPacketDto(c1.CanBus, c2Id, c2Message, c1.TxRx2, 
                                    timestampUtilities.AdjustLocalTimestampToUnixEpochNs(canPacketInfo.AuxDataInfo.TimestampBaseEpoch, offset2), canPacketInfo.DataSource, 
                                    canPacketInfo.SessionKey, string.Empty, canPacketInfo.DataBufferId, canPacketInfo.MessageId, obj.OffloadData);
                result.Add(pktTwo);
                return result;
            }

            var can2      = new CanEnhancedInfo(dataWords);
            can2.Initialise();
            var id        = can2.GetExCanId();
            var message   = can2.ReadMessage();
            var packet    = new CanPacketDto(can2.CanBus, id, message, can2.TxRx, 
                                        timestampUtilities.AdjustLocalTimestampToUnixEpochNs(canPacketInfo.AuxDataInfo.TimestampBaseEpoch, basesSeq), canPacketInfo.DataSource, 
                                        canPacketInfo.SessionKey, string.Empty, canPacketInfo.DataBufferId, canPacketInfo.MessageId, obj.OffloadData);
            result.Add(packet);
            return result;
        }
        catch (Exception e)
        {
            // Returning result here keeps a primary frame that was already added if decoding the
            // secondary frame throws.
            logger.Error($"Exception processing can packet {e}");
            return result;
        }
    }
}
