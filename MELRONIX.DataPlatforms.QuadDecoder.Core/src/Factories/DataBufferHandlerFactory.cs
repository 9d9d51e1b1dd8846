/*
 * Builds a ready-to-use data-buffer handler by constructing a new graph of validators, splitters,
 * builders and parsers. These are combined into a quad parser and a message-block parser, and both
 * go to the handler variant chosen by the configured batch decoding level. The quad parser turns a
 * raw buffer into quads. The message-block parser turns each block of a quad into an info object,
 * and the chosen handler drives both and forwards the results to the option's message-block info
 * handler. Each Create call makes new instances, so returned handlers share no parser or counter
 * state.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Builders;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Converters;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Handlers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Utilities;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Validators;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Factories
{
    public sealed class DataBufferHandlerFactory : IDataBufferHandlerFactory
    {
        /// <summary>
        /// Reads Logger, Config.BatchDecodingLevel, MessageBlockInfoHandler and MetricsUpdater from
        /// the option; the same logger is given to the quad parser and to the handler.
        /// </summary>
        public IDataBufferHandler Create(Options.DataBufferHandlerFactoryOption option)
        {
            // Quad-splitting chain: the validator feeds the words factory, which the data-buffer
            // splitter wraps, and that splitter is the first dependency of the quad builder below.
            var quadValidator = new RetranExRawQuadFactoryValidator();
            var quadWordsSplitter = new RetranExRawQuadWordsFactory(quadValidator);
            var quadDataBufferSplitter = new RetranExDataBufferSplitter(quadWordsSplitter);

            // Parts the quad builder combines with the splitter; the message-block factory needs
            // the packet-type parser to type each block it cuts from a quad body.
            var auxSectionBuilder = new AuxSectionBuilder(new QuadBaseNumberConverter());
            var quadBodyBuilder = new QuadBodyBuilder();
            var packetTypeParser = new PacketTypeParser();
            var messageBlockFactory = new MessageBlocksFactory(packetTypeParser);
            var packetFlagParser = new PacketFlagParser();
            var retranExQuadBuilder =
                new RetranExQuadBuilder(quadDataBufferSplitter, quadBodyBuilder, auxSectionBuilder,
                    messageBlockFactory, packetFlagParser);
            // The quad parser is passed to every handler variant and turns one data buffer into an
            // array of quads.
            var quadParser = new QuadParser(option.Logger, retranExQuadBuilder);
            
            // Header parsers; the single param-id parser instance is shared by the periodic and
            // synchro block-id parsers.
            var blockFormatParser = new BlockFormatParser();
            var controllerIdAndRegionSizeParser = new ControllerIdAndRegionSizeParser();
            var paramIdParser = new ParamIdParser();
            var frequencyToIntervalConverter = new FrequencyToIntervalConverter();
            var periodicBlockIdParser = new PeriodicBlockIdParser(paramIdParser, frequencyToIntervalConverter);
            var synchroBlockIdParser = new SynchroBlockIdParser(paramIdParser);
            var telemetryPacketHeaderParser =
                new TelemetryPacketHeaderParser(blockFormatParser, controllerIdAndRegionSizeParser,
                    periodicBlockIdParser, synchroBlockIdParser);
            var packetBaseSequenceParser = new PacketBaseSequenceParser();
            var configInfoParser = new ConfigInfoParser();
            // One sequence-number parser instance serves both the lap-info and event-info parsers.
            var sequenceNumberParser = new SequenceNumberParser();
            var lapInfoParser = new LapInfoParser(sequenceNumberParser, new LapTriggerSourceTypeParser());
            var pgvChecksumParser = new PgvChecksumParser();
            var eventInfoParser = new EventInfoParser(sequenceNumberParser, new EventInfoSplitter());
            var specialFunctionPacketInfoParser = new SpecialFunctionPacketInfoParser(pgvChecksumParser, eventInfoParser);
            var addressInfoParser = new AddressInfoParser();
            var lowRateWideBandMessageBlockSplitter = new LowRateWideBandMessageBlockSplitter();
            // The handlers call this parser once per message block, passing the quad's aux data
            // and the block's running counter value.
            var messageBlockParser = new MessageBlockParser(telemetryPacketHeaderParser, packetBaseSequenceParser,
                configInfoParser, lapInfoParser, specialFunctionPacketInfoParser, addressInfoParser,
                lowRateWideBandMessageBlockSplitter);

            // The level decides how results are grouped per call to the info handler: None sends
            // each block alone, Medium sends one array per quad, and High sends one array per data
            // buffer. A level not listed throws ArgumentOutOfRangeException.
            IDataBufferHandler dataBufferHandler = option.Config.BatchDecodingLevel switch
            {
                BatchDecodingLevel.None => new NonBatchingDataBufferHandler(option.Logger, quadParser, messageBlockParser,
                    option.MessageBlockInfoHandler, option.MetricsUpdater),
                BatchDecodingLevel.Medium => new MediumBatchingDataBufferHandler(option.Logger, quadParser,
                    messageBlockParser, option.MessageBlockInfoHandler, option.MetricsUpdater),
                BatchDecodingLevel.High => new HighBatchingDataBufferHandler(option.Logger, quadParser,
                    messageBlockParser, option.MessageBlockInfoHandler, option.MetricsUpdater),
                BatchDecodingLevel.ExtraHigh => new ExtraHighBatchingDataBufferHandler(option.Logger, quadParser,
                    messageBlockParser, option.MessageBlockInfoHandler, option.MetricsUpdater),
                _ => throw new ArgumentOutOfRangeException()
            };

            return dataBufferHandler;
        }
    }
}
