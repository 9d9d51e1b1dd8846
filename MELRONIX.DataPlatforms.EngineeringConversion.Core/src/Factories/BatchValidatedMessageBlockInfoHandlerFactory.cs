/*
 * Builds a message handler from the option's services. Each call to Create constructs a fresh
 * parser for every packet kind: periodic, compressed periodic, synchro, row, CAN, event and lap.
 * The parsers go straight to one batch handler, together with the option's list-based packet DTO
 * handler and metric updater. One value converter factory is shared by the periodic, synchro,
 * event and row parsers, and one periodic processing cache by both periodic parsers. Nothing is
 * kept between calls.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extractors;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Loaders;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Factories
{
    public sealed class BatchValidatedMessageBlockInfoHandlerFactory : IFactory<BatchValidatedMessageBlockInfoHandlerFactoryOption, IValidatedMessageBlockInfoHandler>
    {
        /// <summary>
        /// A null option throws NullReferenceException on the first field read. Field values are
        /// passed on without null checks.
        /// </summary>
        public IValidatedMessageBlockInfoHandler Create(BatchValidatedMessageBlockInfoHandlerFactoryOption option)
        {
            // Both periodic parsers receive this same instance, so they share its state for the
            // life of the returned handler.
            var periodicProcessingCache = new PeriodicProcessingCache(option.DataFormatManagerServiceClient);
            var valueConverterFactory = new ValueConverterFactory();
            var arrayFunctions = new ArrayFunctions<MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base.Word>();
            // This local instance goes to the synchro, lap and CAN parsers. The row, error,
            // periodic and event parsers use option.TimestampUtilities instead.
            var timestampUtilities = new TimestampUtilities();

            // The outer row parser takes the byte-order loader and the Word array helpers. The
            // inner sample-words parser gets a row data converter on the shared factory and its
            // own error packet parser.
            var rowPacketInfoParser = new RowPacketInfoParser(
                option.Logger,
                new RowSampleWordsParser(option.Logger, new Converters.RowDataConverter(valueConverterFactory), new ErrorPacketInfoParser(option.Logger, option.TimestampUtilities), option.DataFormatManagerServiceClient, option.TimestampUtilities),
                new RowSampleBufferByteOrderLoader(option.EssentialsService),
                arrayFunctions
            );

            var binaryPeriodicPacketInfoParser = new PeriodicPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new BinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                timestampUtilities: option.TimestampUtilities, // timestamp utilities
                periodicProcessingCache: periodicProcessingCache
            );

            // This parser differs from the binary periodic parser only in its compressed samples
            // extractor.
            var compressedPeriodicPacketInfoParser = new PeriodicPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new CompressedBinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                timestampUtilities: option.TimestampUtilities, // timestamp utilities
                periodicProcessingCache: periodicProcessingCache
            );

            var synchroPacketInfoParser = new SynchroPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new BinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                dataFormatManagerServiceClient: option.DataFormatManagerServiceClient, // data format manager
                timestampUtilities: timestampUtilities
            );

            var eventPacketInfoParser = new EventPacketInfoParser(option.Logger, valueConverterFactory, option.DataFormatManagerServiceClient, option.TimestampUtilities);
            var lapPacketInfoParser = new LapPacketInfoParser(option.Logger, timestampUtilities);
            var canPacketInfoParser = new CanPacketInfoParser(option.Logger, timestampUtilities);

            // Parsers are passed directly instead of being wrapped in per-type handlers, and
            // output is delivered through the single PacketDtoHandler, which takes a list of DTOs.
            // Both periodic arguments have the same type, so swapping them would still compile but
            // would exchange their extractors.
            return new Handlers.BatchValidatedMessageBlockInfoHandler(option.Logger,
                binaryPeriodicPacketInfoParser,
                compressedPeriodicPacketInfoParser,
                synchroPacketInfoParser,
                rowPacketInfoParser,
                canPacketInfoParser,
                eventPacketInfoParser,
                lapPacketInfoParser,
                option.EngineeringConversionMetricUpdater,
                option.PacketDtoHandler);
        }
    }

    /// <summary>
    /// Carries the dependencies Create needs. Every field is readonly and set only by the
    /// constructor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class BatchValidatedMessageBlockInfoHandlerFactoryOption
    {
        public readonly ILogger Logger;
        public readonly IHandler<IReadOnlyList<IPacketDto>> PacketDtoHandler;
        public readonly IDataFormatManagerServiceClient DataFormatManagerServiceClient;
        public readonly ISessionBasedEssentialsService EssentialsService;
        public readonly ITimestampUtilities TimestampUtilities;
        public readonly IEngineeringConversionMetricUpdater EngineeringConversionMetricUpdater;

        /// <summary>
        /// Arguments are stored unchecked. The parameter order differs from the field order, with
        /// the packet DTO handler last.
        /// </summary>
        public BatchValidatedMessageBlockInfoHandlerFactoryOption(
            ILogger logger,
            IDataFormatManagerServiceClient dataFormatManagerServiceClient,
            ISessionBasedEssentialsService essentialsService,
            ITimestampUtilities timestampUtilities,
            IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater,
            IHandler<IReadOnlyList<IPacketDto>> packetDtoHandler)
        {
            Logger = logger;
            DataFormatManagerServiceClient = dataFormatManagerServiceClient;
            EssentialsService = essentialsService;
            TimestampUtilities = timestampUtilities;
            EngineeringConversionMetricUpdater = engineeringConversionMetricUpdater;
            PacketDtoHandler = packetDtoHandler;
        }
    }
}
