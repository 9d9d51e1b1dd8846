/*
 * Builds a new message-validation pipeline on each Create call from a fixed set of injected
 * collaborators. Each call creates its own validation cache, retry buffer, start-time notifier,
 * lap processor, buffers, validator and essentials filter, then wires them into a
 * ValidatorService. Only the constructor-injected services are shared between pipelines. Some
 * per-call objects are handed to more than one consumer on purpose: the start-time notifier to
 * both the validator and the lap processor, and the cache and retry buffer to both the validator
 * and the filter. Buffer metrics are optional, because a null metric factory gives null updaters
 * through the null-conditional calls.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Validation;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;
using MELRONIX.DataPlatforms.MessageValidator.Component.LapProcess;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Factories
{
    internal class ValidatorServiceFactory : IValidatorServiceFactory
    {
        #region Private Fields

        private readonly ILogger logger;
        private readonly ISessionBasedEssentialsService sessionBasedEssentialsService;
        private readonly ISessionStateNotifier sessionStateNotifier;
        /// <summary>
        /// RDA settings keyed by session and unique id; each pipeline's validation cache reads from
        /// this same repository.
        /// </summary>
        private readonly IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings> rdaSettingsRepository;
        private readonly IMessageBlockInfoSplitter<LowRateTelemetryPacketInfo, PeriodicTelemetryPacketInfo>
            lowRateTelemetryPacketInfoSplitter;

        private readonly IMessageBlockInfoSplitter<EventSpecialFunctionPacketInfo, EventPacketBlockInfo>
            eventSpecialFunctionPacketInfoSplitter;

        private readonly IValidatedMessageBlockInfoHandler validatedMessageBlockInfoHandler;
        private readonly IInvalidDataPurgingStrategy invalidDataPurgingStrategy;
        private readonly IBufferMetricUpdaterFactory bufferMetricUpdaterFactory;
        private readonly IMessageValidatorMetricUpdater messageValidatorMetricUpdater;
        /// <summary>
        /// Passed to every essentials filter this factory builds.
        /// </summary>
        private readonly IRdaProcessingTaskGroup rdaProcessingTaskGroup;

        #endregion Private Fields

        #region Public Constructors

        public ValidatorServiceFactory(
            ILogger logger,
            ISessionBasedEssentialsService sessionBasedEssentialsService,
            ISessionStateNotifier sessionStateNotifier,
            IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings> rdaSettingsRepository,
            IMessageBlockInfoSplitter<LowRateTelemetryPacketInfo, PeriodicTelemetryPacketInfo>
                lowRateTelemetryPacketInfoSplitter,
            IMessageBlockInfoSplitter<EventSpecialFunctionPacketInfo, EventPacketBlockInfo>
                eventSpecialFunctionPacketInfoSplitter,
            IValidatedMessageBlockInfoHandler validatedMessageBlockInfoHandler,
            IInvalidDataPurgingStrategy invalidDataPurgingStrategy,
            IBufferMetricUpdaterFactory bufferMetricUpdaterFactory,
            IMessageValidatorMetricUpdater messageValidatorMetricUpdater,
            IRdaProcessingTaskGroup rdaProcessingTaskGroup)
        {
            this.logger = logger;
            this.sessionBasedEssentialsService = sessionBasedEssentialsService;
            this.sessionStateNotifier = sessionStateNotifier;
            this.rdaSettingsRepository = rdaSettingsRepository;
            this.lowRateTelemetryPacketInfoSplitter = lowRateTelemetryPacketInfoSplitter;
            this.eventSpecialFunctionPacketInfoSplitter = eventSpecialFunctionPacketInfoSplitter;
            this.validatedMessageBlockInfoHandler = validatedMessageBlockInfoHandler;
            this.invalidDataPurgingStrategy = invalidDataPurgingStrategy;
            this.bufferMetricUpdaterFactory = bufferMetricUpdaterFactory;
            this.messageValidatorMetricUpdater = messageValidatorMetricUpdater;
            this.rdaProcessingTaskGroup = rdaProcessingTaskGroup;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Nothing created here is shared with earlier pipelines, so two services never share
        /// caches, buffers or lap state.
        /// </summary>
        public IValidatorService Create()
        {
            // One cache per pipeline, read by both the validator and the essentials filter below.
            var validationCache = new ValidationCache(
                sessionBasedEssentialsService,
                rdaSettingsRepository,
                this.sessionStateNotifier);

            // The same retry buffer goes to the validator and to the filter, so both work on one
            // queue of retried blocks.
            var retryBuffer = new RetryBuffer(
                this.logger,
                this.invalidDataPurgingStrategy,
                this.sessionStateNotifier,
                this.bufferMetricUpdaterFactory,
                this.messageValidatorMetricUpdater);

            // This single notifier must reach both the lap processor and the validator, because
            // the lap processor only starts its per-session buffers when this notifier reports a
            // start time.
            var packetStartTimeNotifier = new PacketStartTimeNotifier();

            // The lap processor subscribes to session starts and to the notifier in its
            // constructor, so it is live as soon as it is created.
            var lapProcessor = new LapProcessor(
                this.sessionStateNotifier,
                packetStartTimeNotifier,
                this.logger,
                this.bufferMetricUpdaterFactory);

            // The same name labels both the buffer and its metric option; if
            // bufferMetricUpdaterFactory is null, the updater argument is null.
            var essentialPacketsBuffer = new AutoStartBuffer<IReadOnlyList<IBufferedMessageBlockInfo>>(
                this.logger,
                "message_block_validator",
                this.bufferMetricUpdaterFactory?.Create(
                    new BufferMetricUpdaterCreationOption("message_block_validator")));

            var bufferedMessageBlockInfoValidator = new BufferedMessageBlockInfoValidator(
                logger,
                retryBuffer,
                this.lowRateTelemetryPacketInfoSplitter,
                this.eventSpecialFunctionPacketInfoSplitter,
                validationCache,
                messageValidatorMetricUpdater,
                packetStartTimeNotifier,
                lapProcessor);

            // Registers the validator for session notifications after construction, as a separate
            // step.
            bufferedMessageBlockInfoValidator.SubscribeSessionListener(sessionStateNotifier);

            // The filter is given the essentials buffer, the shared retry buffer, the validator
            // and the cache, linking them into one flow.
            var essentialMessageBlockInfoFilter = new EssentialPacketsFilter(
                this.logger,
                this.sessionBasedEssentialsService,
                essentialPacketsBuffer,
                retryBuffer,
                bufferedMessageBlockInfoValidator,
                validationCache,
                rdaProcessingTaskGroup);

            // The input and output buffers are created inline, each with its own metric name,
            // alongside the filter, validator and validated-block handler.
            return new ValidatorService(
                this.logger,
                new AutoStartBuffer<IReadOnlyList<IMessageBlockInfo>>(this.logger, "validator_service_in",
                    this.bufferMetricUpdaterFactory?.Create(
                        new BufferMetricUpdaterCreationOption("validator_service_in"))),
                new AutoStartBuffer<IReadOnlyList<IValidatedMessageBlockInfo>>(this.logger,
                    "validator_service_out",
                    this.bufferMetricUpdaterFactory?.Create(
                        new BufferMetricUpdaterCreationOption("validator_service_out"))),
                essentialMessageBlockInfoFilter,
                bufferedMessageBlockInfoValidator,
                this.validatedMessageBlockInfoHandler);
        }

        #endregion Public Methods
    }
}
