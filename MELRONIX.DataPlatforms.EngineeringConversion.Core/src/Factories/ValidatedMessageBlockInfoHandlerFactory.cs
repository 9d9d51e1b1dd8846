/*
 * Builds the message handler in which every parser is wrapped in a handler that forwards its
 * parsed DTOs to the matching downstream handler from the option. Those handlers, plus the session
 * start, session end and coverage cursor handlers, go to one dispatching handler. One value
 * converter factory is shared by all value-converting parsers, and one periodic processing cache
 * by both periodic parsers. Create keeps no state, so each call yields an independent graph with
 * its own cache.
 */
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
    public sealed class ValidatedMessageBlockInfoHandlerFactory : IFactory<ValidatedMessageBlockInfoHandlerFactoryOption, IValidatedMessageBlockInfoHandler>
    {
        /// <summary>
        /// Option fields are read without checks, so a null option throws NullReferenceException at
        /// the first line. Null field values are passed through unchecked.
        /// </summary>
        public IValidatedMessageBlockInfoHandler Create(ValidatedMessageBlockInfoHandlerFactoryOption option)
        {
            // This one cache instance reaches both periodic parsers, so they share its state for
            // the life of the returned handler.
            var periodicProcessingCache = new PeriodicProcessingCache(option.DataFormatManagerServiceClient);
            var valueConverterFactory = new ValueConverterFactory();
            var arrayFunctions = new ArrayFunctions<MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base.Word>();
            // Given to the synchro, lap and CAN parsers. The row, error, periodic and event
            // parsers use option.TimestampUtilities instead, so substituting the option's
            // utilities leaves these three parsers unchanged.
            var timestampUtilities = new TimestampUtilities();

            // The row parser nests a sample-words parser, which gets its own error packet parser
            // and a row data converter built on the shared converter factory. The outer parser
            // also gets a byte-order loader backed by the essentials service.
            var rowPacketInfoParser = new RowPacketInfoParser(
                option.Logger,
                new RowSampleWordsParser(option.Logger, new Converters.RowDataConverter(valueConverterFactory), new ErrorPacketInfoParser(option.Logger, option.TimestampUtilities), option.DataFormatManagerServiceClient, option.TimestampUtilities),
                new RowSampleBufferByteOrderLoader(option.EssentialsService),
                arrayFunctions
            );

            // This is the only handler here given two outputs: row data DTOs and error DTOs go to
            // separate option handlers.
            var rowPacketInfoHandler = new RowPacketInfoHandler(
                rowPacketInfoParser: rowPacketInfoParser,
                rowDtoHandler: option.RowDataPacketHandler,
                errorDtoHandler: option.ErrorPacketHandler
            );

            var binaryPeriodicPacketInfoParser = new PeriodicPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new BinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                timestampUtilities: option.TimestampUtilities, // timestamp utilities
                periodicProcessingCache: periodicProcessingCache
            );

            // Same settings as the binary parser except for the compressed samples extractor.
            var compressedPeriodicPacketInfoParser = new PeriodicPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new CompressedBinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                timestampUtilities: option.TimestampUtilities, // timestamp utilities
                periodicProcessingCache: periodicProcessingCache
            );

            // Both periodic handlers deliver to the same PeriodicDataPacketDtoHandler, so binary
            // and compressed output merge into one downstream stream.
            var binaryPeriodicPacketInfoHandler = new PeriodicPacketInfoHandler(
                periodicPacketInfoParser: binaryPeriodicPacketInfoParser,
                periodicDataPacketDtoHandler: option.PeriodicDataPacketDtoHandler
            );

            var compressedPeriodicPacketInfoHandler = new PeriodicPacketInfoHandler(
                periodicPacketInfoParser: compressedPeriodicPacketInfoParser,
                periodicDataPacketDtoHandler: option.PeriodicDataPacketDtoHandler
            );

            var synchroPacketInfoParser = new SynchroPacketInfoParser(
                logger: option.Logger,
                binarySamplesExtractor: new BinarySamplesExtractor(),
                valueConverterFactory: valueConverterFactory, // value converter
                dataFormatManagerServiceClient: option.DataFormatManagerServiceClient, // data format manager
                timestampUtilities: timestampUtilities);

            // Synchro DTOs are forwarded one at a time, in the order the parser returns them.
            var synchroPacketInfoHandler = new SynchroPacketInfoHandler(
                synchroPacketInfoParser: synchroPacketInfoParser,
                synchroDataPacketDtoHandler: option.SynchroDataPacketDtoHandler
            );

            // Unlike the lap and CAN parsers, the event parser also needs the shared converter
            // factory and the data format manager client.
            var eventPacketInfoParser = new EventPacketInfoParser(option.Logger, valueConverterFactory, option.DataFormatManagerServiceClient, option.TimestampUtilities);
            var eventPacketInfoHandler = new EventPacketInfoHandler(
                eventPacketInfoParser,
                option.EventPacketHandler);

            var lapPacketInfoParser = new LapPacketInfoParser(option.Logger, timestampUtilities);
            var lapPacketInfoHandler = new LapPacketInfoHandler(lapPacketInfoParser, option.LapPacketHandler);

            var canPacketInfoParser = new CanPacketInfoParser(option.Logger, timestampUtilities);
            var canPacketInfoHandler = new CanPacketInfoHandler(canPacketInfoParser, option.CanPacketHandler);

            // Session start, session end and coverage cursor messages have no parser; their
            // handlers take only the downstream option handler.
            var startSessionInfoHandler = new StartSessionInfoHandler(option.SessionStartPacketHandler);
            var endSessionInfoHandler = new EndSessionInfoHandler(option.SessionEndPacketHandler);
            var coverageCursorInfoHandler = new CoverageCursorInfoHandler(option.CoverageCursorUpdateHandler);

            // Arguments are positional and must follow the dispatcher's constructor order. The two
            // periodic handlers have the same type, so exchanging them compiles but sends
            // compressed packets to the binary extractor and binary packets to the compressed one.
            // The lap handler fills the parameter named statsPacketInfoHandler.
            return new ValidatedMessageBlockInfoHandler(option.Logger,
                binaryPeriodicPacketInfoHandler,
                compressedPeriodicPacketInfoHandler,
                synchroPacketInfoHandler,
                rowPacketInfoHandler,
                canPacketInfoHandler,
                eventPacketInfoHandler,
                lapPacketInfoHandler,
                startSessionInfoHandler,
                endSessionInfoHandler,
                coverageCursorInfoHandler,
                option.EngineeringConversionMetricUpdater);
        }
    }

    /// <summary>
    /// Holds one downstream handler per DTO type plus shared services. All fields are readonly and
    /// set only in the constructor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class ValidatedMessageBlockInfoHandlerFactoryOption
    {
        public readonly ILogger Logger;
        public readonly IHandler<PeriodicDataPacketDto> PeriodicDataPacketDtoHandler;
        public readonly IHandler<SynchroDataPacketDto> SynchroDataPacketDtoHandler;
        public readonly IHandler<RowDataPacketDto> RowDataPacketHandler;
        public readonly IHandler<EventPacketDto> EventPacketHandler;
        public readonly IHandler<ErrorPacketDto> ErrorPacketHandler;
        public readonly IHandler<LapPacketDto> LapPacketHandler;
        public readonly IHandler<CanPacketDto> CanPacketHandler;
        public readonly IHandler<SessionStartDto> SessionStartPacketHandler;
        public readonly IHandler<SessionEndDto> SessionEndPacketHandler;
        public readonly IHandler<CoverageCursorUpdateDto> CoverageCursorUpdateHandler;
        public readonly IDataFormatManagerServiceClient DataFormatManagerServiceClient;
        public readonly ISessionBasedEssentialsService EssentialsService;
        public readonly ITimestampUtilities TimestampUtilities;
        /// <summary>
        /// The dispatcher calls this through a null-conditional, so it may be null; metrics are
        /// then skipped.
        /// </summary>
        public readonly IEngineeringConversionMetricUpdater EngineeringConversionMetricUpdater;

        /// <summary>
        /// Stores every argument unchanged, without validation.
        /// </summary>
        public ValidatedMessageBlockInfoHandlerFactoryOption(
            ILogger logger,
            IHandler<PeriodicDataPacketDto> periodicDataPacketDtoHandler,
            IHandler<SynchroDataPacketDto> synchroDataPacketDtoHandler,
            IHandler<RowDataPacketDto> rowDataPacketHandler,
            IHandler<EventPacketDto> eventPacketHandler,
            IHandler<ErrorPacketDto> errorPacketHandler,
            IHandler<LapPacketDto> lapPacketHandler,
            IHandler<CanPacketDto> canPacketHandler,
            IHandler<SessionStartDto> sessionStartPacketHandler,
            IHandler<SessionEndDto> sessionEndPacketHandler,
            IHandler<CoverageCursorUpdateDto> coverageCursorUpdateHandler,
            IDataFormatManagerServiceClient dataFormatManagerServiceClient,
            ISessionBasedEssentialsService essentialsService,
            ITimestampUtilities timestampUtilities,
            IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater)
        {
            Logger = logger;
            PeriodicDataPacketDtoHandler = periodicDataPacketDtoHandler;
            SynchroDataPacketDtoHandler = synchroDataPacketDtoHandler;
            RowDataPacketHandler = rowDataPacketHandler;
            EventPacketHandler = eventPacketHandler;
            ErrorPacketHandler = errorPacketHandler;
            LapPacketHandler = lapPacketHandler;
            CanPacketHandler = canPacketHandler;
            SessionStartPacketHandler = sessionStartPacketHandler;
            SessionEndPacketHandler = sessionEndPacketHandler;
            CoverageCursorUpdateHandler = coverageCursorUpdateHandler;
            DataFormatManagerServiceClient = dataFormatManagerServiceClient;
            EssentialsService = essentialsService;
            TimestampUtilities = timestampUtilities;
            EngineeringConversionMetricUpdater = engineeringConversionMetricUpdater;
        }
    }
}
