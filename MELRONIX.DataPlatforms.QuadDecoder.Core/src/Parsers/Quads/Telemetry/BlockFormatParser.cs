/*
 * Splits a block format word into the telemetry packet type, the low sequence delta bits and the
 * word's low byte, which BlockFormatInfo receives as its third value.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class BlockFormatParser : IBlockFormatParser
    {
		public BlockFormatInfo Parse(Word blockFormatWord)
		{
            // The shift by four assumes the type field under DataPacketTypeMask starts at bit 4,
            // so changing that mask needs a matching shift.
            return new BlockFormatInfo((Contracts.QuadDecoder.Entities.Enumerations.TelemetryPacketType)((blockFormatWord.Value & HeaderBlockFormatMasks.DataPacketTypeMask) >> 4),
                (byte)(blockFormatWord.Value & HeaderBlockFormatMasks.DeltaSequenceB3ToB0Mask),
                blockFormatWord.LoByte);
        }
    }
}
