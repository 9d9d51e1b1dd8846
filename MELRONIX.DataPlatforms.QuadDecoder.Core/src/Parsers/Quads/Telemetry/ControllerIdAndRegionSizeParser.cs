/*
 * Splits a word into a controller id taken from its high byte and region size info derived from
 * its low byte.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class ControllerIdAndRegionSizeParser : IControllerIdAndRegionSizeParser
    {
        public ControllerIdAndRegionSizeInfo Parse(Word input)
        {
            // The low byte picks one of three cases: 0 gives size 58 and verification value 256; a
            // byte with bit 7 set gives its low seven bits as size and verification 1, so 0x85
            // gives size 5; any other byte keeps size 58 and itself as verification, so 0x40 gives
            // 64.
            var verificationByte = (ushort)(input.Value & 255);
            ushort rowRegionSizeInUnits;

            if (verificationByte == 0)
            {
                rowRegionSizeInUnits = 58;
                verificationByte = 256;
            }
            else
            {
                if ((verificationByte & 128) != 0)
                {
                    rowRegionSizeInUnits = (ushort)(verificationByte & 127);
                    verificationByte = 1;
                }
                else
                {
                    rowRegionSizeInUnits = 58;
                }
            }

            // For example, 0x0385 gives controller id 3.
            return new ControllerIdAndRegionSizeInfo(controllerId: (byte)((input.Value & 65280) >> 8), regionSizeInfo: new RegionSizeInfo(verificationByte, rowRegionSizeInUnits));
        }
    }
}
