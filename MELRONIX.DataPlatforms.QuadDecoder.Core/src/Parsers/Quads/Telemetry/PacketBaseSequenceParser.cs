/*
 * Adds to the quad base sequence a delta assembled from three header fields placed at bit 20, bit
 * 4 and bit 0.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class PacketBaseSequenceParser : IPacketBaseSequenceParser
    {
        public ulong Parse(IDataPacketHeaderInfo headerInfo, AuxDataInfo auxDataInfo)
        {
            // Example: fields 1, 2 and 3 give 1048576 | 32 | 3 = 1048611, so a base of 1000 yields
            // 1049611.
            return auxDataInfo.QuadBaseSequence +
                   ((((ulong)headerInfo.DeltaSequenceB35ToB20.Value << 20) |
                     ((ulong)headerInfo.DeltaSequenceB19ToB4.Value << 4)) |
                    headerInfo.BlockFormatInfo.DeltaSequenceB0ToB3);
        }
    }
}
