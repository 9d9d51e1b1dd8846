/*
 * Chooses the header info kind of a telemetry packet from the packet type decoded out of its block
 * format word. Periodic wide-band types and the four-word low-rate types both get a block id from
 * the periodic block id parser; synchro types use the synchro parser and Row uses the controller
 * id and region size parser. CAN types carry no id. Every result, including the undefined
 * fallback, carries the parsed block format info and both delta sequence words.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class TelemetryPacketHeaderParser : ITelemetryHeaderInfoParser
    {
        private readonly IBlockFormatParser blockFormatParser;
        private readonly IControllerIdAndRegionSizeParser controllerIdAndRegionSizeInfoParser;
        private readonly IPeriodicBlockIdParser periodicBlockIdParser;
        private readonly ISynchroBlockIdParser synchroBlockIdParser;


        public TelemetryPacketHeaderParser(IBlockFormatParser blockFormatParser, IControllerIdAndRegionSizeParser controllerIdAndRegionSizeInfoParser, IPeriodicBlockIdParser periodicBlockIdParser, ISynchroBlockIdParser synchroBlockIdParser)
        {
            this.blockFormatParser = blockFormatParser;
            this.controllerIdAndRegionSizeInfoParser = controllerIdAndRegionSizeInfoParser;
            this.periodicBlockIdParser = periodicBlockIdParser;
            this.synchroBlockIdParser = synchroBlockIdParser;
        }


        public IDataPacketHeaderInfo Parse(TelemetryPacketMessageBlock messageBlock)
        {
            // Parsed once; the same block format info goes into whichever header is built, and its
            // packet type alone picks the branch.
            var blockFormatInfo = blockFormatParser.Parse(messageBlock.BlockFormatWord);

            switch (blockFormatInfo.TelemetryPacketType)
            {
                case TelemetryPacketType.TwelveWordWideBand:
                case TelemetryPacketType.TwelveWordWideBandNotFull:
                case TelemetryPacketType.SixtyWordWideBand:
                case TelemetryPacketType.SixtyWordWideBandNotFull:
                case TelemetryPacketType.TwelveWordCompressedWideBand:
                case TelemetryPacketType.SixtyWordCompressedWideBand:
                    // The periodic id parser also sees the block format word and aux data info,
                    // while the synchro and row parsers get only the initial word.
                    return new PeriodicPacketHeaderInfo(periodicBlockIdParser.Parse(messageBlock.InitialWord, messageBlock.BlockFormatWord, messageBlock.AuxDataInfo), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.TwelveWordSynchro:
                case TelemetryPacketType.SixtyWordSynchro:
                    return new SynchroPacketHeaderInfo(synchroBlockIdParser.Parse(messageBlock.InitialWord), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Row:
                    return new RowPacketHeaderInfo(controllerIdAndRegionSizeInfoParser.Parse(messageBlock.InitialWord), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.FourWordWideBand:
                case TelemetryPacketType.FourWordWideBandNotFull:
                    // Same id parsing as the periodic wide-band case; only the header type
                    // differs.
                    return new LowRatePacketHeaderInfo(periodicBlockIdParser.Parse(messageBlock.InitialWord, messageBlock.BlockFormatWord, messageBlock.AuxDataInfo), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Can10:
                case TelemetryPacketType.Can12:
                    // CAN headers have no block id, so the initial word is not read.
                    return new CanPacketHeaderInfo(blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                default:
                    // Any packet type value not listed above lands here instead of throwing,
                    // unlike the special function parser, so a header is always returned.
                    return new UndefinedPacketHeaderInfo(blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
            }
        }
    }
}
