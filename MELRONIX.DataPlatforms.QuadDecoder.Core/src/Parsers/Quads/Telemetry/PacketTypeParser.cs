/*
 * Classifies a block by the field under PacketTypeMask, shifted right by four bits.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class PacketTypeParser : IPacketTypeParser
    {
        public PacketType Parse(Word initialWord)
        {
            var specialFunctionCode = (ushort)((initialWord.Value & HeaderBlockIdMasks.PacketTypeMask) >> 4);

            // Only codes 4094 and 4095 mark stats and special-function blocks; every other code,
            // any unexpected one included, is treated as telemetry, so this never rejects a word.
            switch (specialFunctionCode)
            {
                case 4094:
                    return PacketType.Stats;
                case 4095:
                    return PacketType.SpecialFunction;
                default:
                    return PacketType.Telemetry;
            }
        }
    }
}
