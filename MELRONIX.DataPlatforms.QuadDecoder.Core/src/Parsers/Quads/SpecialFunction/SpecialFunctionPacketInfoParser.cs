/*
 * Turns a special function message block into a packet info whose kind is picked by the low byte
 * of content word 15, after empty-sized blocks get an empty info straight away. Event blocks hand
 * their whole content to the event info parser. PgvId blocks read words 9 and 10 and turn a range
 * of content words into a checksum string through the checksum parser. Lap and Empty blocks give
 * an empty info, and any other type value throws a BusinessException.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class SpecialFunctionPacketInfoParser : ISpecialFunctionPacketInfoParser
    {
        private readonly IPgvChecksumParser pgvChecksumParser;
        private readonly IEventInfoParser eventInfoParser;
        private readonly ArrayFunctions<Word> arrayFunctions;


        public SpecialFunctionPacketInfoParser(IPgvChecksumParser pgvChecksumParser, IEventInfoParser eventInfoParser)
        {
            this.pgvChecksumParser = pgvChecksumParser;
            this.eventInfoParser = eventInfoParser;
            arrayFunctions = new ArrayFunctions<Word>();
        }


        public ISpecialFunctionPacketInfo Parse(MessageBlock messageBlock, AuxDataInfo auxDataInfo, string dataSource, string sessionKey, ulong dataBufferId, ulong messageId)
        {
            // Checked before word 15 is read, so an empty-sized block never reaches the type
            // switch.
            if (messageBlock.PacketSizeType == PacketSizeType.Empty)
            {
                return new EmptySpecialFunctionPacketInfo(auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
            }

            //Special function data type(content[15] lo byte ).
            var specialFunctionDataType = (StandardSpecialFunctionDataType)messageBlock.Content[15].LoByte;
            // Casting the byte to the enum cannot fail; byte values with no named member fall to
            // the default case and throw.
            switch (specialFunctionDataType)
            {
                case StandardSpecialFunctionDataType.Event:
                    var (webEvent, gripEvent) = eventInfoParser.Parse(messageBlock.Content);
                    return new EventSpecialFunctionPacketInfo(webEvent, gripEvent, auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
                case StandardSpecialFunctionDataType.Lap:
                    // No lap data is read from the block; Lap gives the same empty info as the
                    // Empty case.
                    return new EmptySpecialFunctionPacketInfo(auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
                case StandardSpecialFunctionDataType.PgvId:
                    return new PgvIdSpecialSpecialFunctionPacketInfo(messageBlock.Content[9].Value, messageBlock.Content[10].Value, pgvChecksumParser.Parse(arrayFunctions.SkipTake(messageBlock.Content, 1, 8)), auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
                case StandardSpecialFunctionDataType.Empty:
                    return new EmptySpecialFunctionPacketInfo(auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
                default:
                    throw new BusinessException($"Invalid standard special function data type. Type {specialFunctionDataType}");
            }
        }
    }
}
