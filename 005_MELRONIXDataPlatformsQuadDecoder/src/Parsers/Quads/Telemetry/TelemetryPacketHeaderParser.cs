using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    /// <summary>
    /// Builds the header info for a telemetry message block, choosing the header type from the
    /// packet kind carried in the block format word.
    /// </summary>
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


        /// <summary>
        /// Periodic and low-rate headers read the initial word together with the block format word
        /// and aux data, sync headers read only the initial word, row headers read controller id
        /// and region size, and CAN headers take no block id at all. Every header carries both
        /// delta sequence words.
        /// </summary>
        public IDataPacketHeaderInfo Parse(TelemetryPacketMessageBlock messageBlock)
        {
            var blockFormatInfo = blockFormatParser.Parse(messageBlock.BlockFormatWord);

            switch (blockFormatInfo.TelemetryPacketType)
            {
                case TelemetryPacketType.Tg7:
                case TelemetryPacketType.Tg7V2:
                case TelemetryPacketType.Full:
                case TelemetryPacketType.FullV2:
                case TelemetryPacketType.DualTg7:
                case TelemetryPacketType.DualTg21:
                    return new PeriodicPacketHeaderInfo(periodicBlockIdParser.Parse(messageBlock.InitialWord, messageBlock.BlockFormatWord, messageBlock.AuxDataInfo), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Sync:
                case TelemetryPacketType.SyncV2:
                    return new SynchroPacketHeaderInfo(synchroBlockIdParser.Parse(messageBlock.InitialWord), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Row:
                    return new RowPacketHeaderInfo(controllerIdAndRegionSizeInfoParser.Parse(messageBlock.InitialWord), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Lowrate:
                case TelemetryPacketType.LowrateCONFIG:
                    return new LowRatePacketHeaderInfo(periodicBlockIdParser.Parse(messageBlock.InitialWord, messageBlock.BlockFormatWord, messageBlock.AuxDataInfo), blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                case TelemetryPacketType.Can:
                case TelemetryPacketType.CanV2:
                    return new CanPacketHeaderInfo(blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
                // Packet kinds not listed here still produce a header instead of throwing, so a
                // new kind is not rejected.
                default:
                    return new UndefinedPacketHeaderInfo(blockFormatInfo, messageBlock.DeltaSequenceB35ToB20Word, messageBlock.DeltaSequenceB19ToB4Word);
            }
        }
    }
}
