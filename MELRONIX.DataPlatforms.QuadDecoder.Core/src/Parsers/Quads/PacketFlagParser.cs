/*
 * Reads the two low bits of a packet flags word: bit 0 selects the packet size, set meaning 64
 * words and clear meaning 16, and bit 1 is passed on inverted.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads
{
	public sealed class PacketFlagParser : IPacketFlagParser
    {
        public Contracts.QuadDecoder.Entities.Quads.PacketFlags Parse(Word packetFlagsWord)
        {
            var packetSizeBit = packetFlagsWord.Value & 1;

            var packetSizeType = Contracts.QuadDecoder.Entities.Enumerations.PacketSizeType.SixteenWordPacket;
            if (packetSizeBit == 1)
            {
                packetSizeType = Contracts.QuadDecoder.Entities.Enumerations.PacketSizeType.SixtyFourWordPacket;
            }

            var logged = (packetFlagsWord.Value & 2) == 2;
            // The second argument is true when bit 1 is clear; for example, flags 0x3 give a
            // 64-word packet with false, and flags 0x0 a 16-word packet with true.
            return new Contracts.QuadDecoder.Entities.Quads.PacketFlags(packetSizeType, !logged);
        }
    }
}
