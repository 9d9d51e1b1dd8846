/*
 * Turns batches of buffered message blocks into validated results and publishes them through
 * MessageValidated. Validate sorts each block by its concrete type. Session markers and coverage
 * cursors pass straight through. Composite event and low-rate packets are split into pieces.
 * Telemetry and event packets are checked against state from the validation cache, which answers
 * Validated, Retry or Discard: Retry hands the block back to the retry buffer, and Discard only
 * counts a metric. Lap results come separately from the lap processor and are published one at a
 * time.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal sealed class BufferedMessageBlockInfoValidator : IBufferedMessageBlockInfoValidator
    {
        /// <summary>
        /// Raised at most once per Validate call with that call's results in the order they were
        /// produced, and once per new lap with a one-element list; handlers run synchronously on
        /// the raising thread.
        /// </summary>
        public event EventHandler<IReadOnlyList<IValidatedMessageBlockInfo>> MessageValidated;

        /// <summary>
        /// Category labels passed to the discard counter, one for each packet kind that can be
        /// discarded.
        /// </summary>
        private const string EventLabel = "Event";
        private const string PeriodicLabel = "Periodic";
        private const string RowLabel = "Row";
        private const string CanLabel = "Can";
        private const string SynchroLabel = "Synchro";

        private readonly ILogger logger;
        private readonly IRetryBuffer retryBuffer;
        private readonly IMessageBlockInfoSplitter<LowRateTelemetryPacketInfo, PeriodicTelemetryPacketInfo> lowRateTelemetryPacketInfoSplitter;
        private readonly IMessageBlockInfoSplitter<EventSpecialFunctionPacketInfo, EventPacketBlockInfo> eventSpecialFunctionPacketInfoSplitter;
        private readonly IValidationCache validationCache;
        private readonly IMessageValidatorMetricUpdater messageValidatorMetricUpdater;
        private readonly IPacketStartTimeNotifier packetStartTimeNotifier;
        private readonly ILapProcessor lapProcessor;
        /// <summary>
        /// Filled by SubscribeSessionListener with no duplicate check, so a listener added twice is
        /// called twice on each session start.
        /// </summary>
        private readonly List<ISessionStateListener> sessionStateListeners = new List<ISessionStateListener>();
        public BufferedMessageBlockInfoValidator(ILogger logger, 
            IRetryBuffer retryBuffer, 
            IMessageBlockInfoSplitter<LowRateTelemetryPacketInfo, PeriodicTelemetryPacketInfo> lowRateTelemetryPacketInfoSplitter, 
            IMessageBlockInfoSplitter<EventSpecialFunctionPacketInfo, EventPacketBlockInfo> eventSpecialFunctionPacketInfoSplitter, 
            IValidationCache validationCache,
            IMessageValidatorMetricUpdater messageValidatorMetricUpdater,
            IPacketStartTimeNotifier packetStartTimeNotifier,
            ILapProcessor lapProcessor)
        {
            this.logger = logger;
            this.retryBuffer = retryBuffer;
            this.lowRateTelemetryPacketInfoSplitter = lowRateTelemetryPacketInfoSplitter;
            this.eventSpecialFunctionPacketInfoSplitter = eventSpecialFunctionPacketInfoSplitter;
            this.validationCache = validationCache;
            this.messageValidatorMetricUpdater = messageValidatorMetricUpdater;
            this.packetStartTimeNotifier = packetStartTimeNotifier;
            this.lapProcessor = lapProcessor;
            // Lap results bypass the batch: they are published through LapProcessor_NewLapStarted
            // as soon as the lap processor reports them.
            this.lapProcessor.NewLapStarted += LapProcessor_NewLapStarted;
        }


        public void Validate(IReadOnlyList<IBufferedMessageBlockInfo> bufferedMessageBlockInfos)
        {
            // Collects results for the whole batch so subscribers get one notification per call
            // rather than one per block.
            var validatedResult = new List<IValidatedMessageBlockInfo>();
            foreach (var obj in bufferedMessageBlockInfos)
            {
                // Runs for every block before the type switch and outside the try, so an exception
                // thrown here is not caught and leaves Validate without publishing the results
                // collected so far.
                packetStartTimeNotifier.CheckForStartTime(obj);

                try
                {
                    switch (obj.MessageBlockInfo)
                    {
                        // Session and cursor markers need no cache lookup and are always passed
                        // on.
                        case EndOfSessionBlockInfo endOfSessionBlockInfo:
                            validatedResult.Add(new ValidatedEndOfSessionInfo(endOfSessionBlockInfo));
                            break;
                        case StartOfSessionBlockInfo startOfSessionBlockInfo:
                            // Listeners are told before the start marker is added, and so before
                            // subscribers see it, since the batch is published only at the end.
                            foreach (var sessionStateListener in this.sessionStateListeners)
                            {
                                sessionStateListener.OnStart(startOfSessionBlockInfo.DataSource, startOfSessionBlockInfo.SessionKey);
                            }
                            validatedResult.Add(new ValidatedStartOfSessionInfo(startOfSessionBlockInfo));
                            break; 
                        case CoverageCursorBlockInfo coverageCursorBlockInfo:
                            validatedResult.Add(new ValidatedCoverageCursorInfo(coverageCursorBlockInfo));
                            break;
                        // These kinds are dropped with no result, no retry and no discard count.
                        case EmptyMessageBlockInfo:
                        case EmptySpecialFunctionPacketInfo:
                        case WideBandSpecialFunctionPacketInfo:
                        case TuneDataSpecialFunctionPacketInfo:
                        case PgvIdSpecialSpecialFunctionPacketInfo:
                            break;
                        // Stats packets add nothing to the batch; any lap result the processor
                        // reports arrives through NewLapStarted instead.
                        case StatsPacketInfo statsSpecialFunctionPacketInfo:
                            lapProcessor.Process(statsSpecialFunctionPacketInfo);
                            break;
                        case EventSpecialFunctionPacketInfo eventSpecialFunctionPacketInfo:
                            // Each split piece is wrapped in a new buffered block around the retry
                            // buffer, so a Retry buffers just that piece and not the whole
                            // composite packet.
                            var eventPacketInfos = eventSpecialFunctionPacketInfoSplitter.Split(eventSpecialFunctionPacketInfo);
                            foreach (var i in eventPacketInfos)
                                ValidateEventInfo(i, new BufferedMessageBlockInfo(retryBuffer, i), validatedResult);
                            break; 
                        case LowRateTelemetryPacketInfo lowRateTelemetryPacketInfo:
                            // Low-rate packets are split in the same way, and each periodic piece
                            // is checked like a standalone periodic packet.
                            var periodicTelemetryPacketInfos = lowRateTelemetryPacketInfoSplitter.Split(lowRateTelemetryPacketInfo);
                            foreach (var i in periodicTelemetryPacketInfos)
                                ValidatePeriodicInfo(i, new BufferedMessageBlockInfo(retryBuffer, i), validatedResult);
                            break;
                        case PeriodicTelemetryPacketInfo periodicTelemetryPacketInfo:
                            // Unsplit packets reuse the incoming buffered block, so a Retry
                            // buffers the original.
                            ValidatePeriodicInfo(periodicTelemetryPacketInfo, obj, validatedResult);
                            break;
                        case RowTelemetryPacketInfo rowTelemetryPacketInfo:
                            ValidateRowInfo(rowTelemetryPacketInfo, obj, validatedResult);
                            break;
                        case CanTelemetryPacketInfo canTelemetryPacketInfo:
                            ValidateCanInfo(canTelemetryPacketInfo, validatedResult);
                            break;
                        case SynchroTelemetryPacketInfo synchroTelemetryPacketInfo:
                            ValidateSynchroInfo(synchroTelemetryPacketInfo, obj, validatedResult);
                            break;
                        case EventPacketBlockInfo eventPacketBlockInfo:
                            ValidateEventInfo(eventPacketBlockInfo, obj, validatedResult);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and the loop continues; results already collected,
                    // including earlier pieces of the same split packet, are still published.
                    this.logger.Error($"Error validating {obj} {ex}");
                }

            }
            // An empty batch raises nothing, so Validate never hands subscribers an empty list.
            if (validatedResult.Count > 0)
            {
                MessageValidated?.Invoke(this, validatedResult);
            }
        }

        public void SubscribeSessionListener(ISessionStateListener sessionStateListener)
        {
            this.sessionStateListeners.Add(sessionStateListener);
        }

        /// <summary>
        /// Publishes one lap result at once, outside any batch, so it can reach subscribers ahead
        /// of results from a batch still being validated.
        /// </summary>
        private void LapProcessor_NewLapStarted(object sender, ValidatedLapPacketInfo e)
        {
            MessageValidated?.Invoke(this, new[] { e });
        }

        /// <summary>
        /// Row entries are keyed by session, controller id and the start and end address, so rows
        /// that differ only in their range are validated independently. Validated emits the row
        /// with the cached calculation infos, Retry buffers it with the cache's reason, and Discard
        /// only counts it.
        /// </summary>
        private void ValidateRowInfo(RowTelemetryPacketInfo rowTelemetryPacketInfo, IBufferedMessageBlockInfo obj, IList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            var cachedInfo = this.validationCache.GetRowCacheInfo(obj.SessionKey, rowTelemetryPacketInfo.RowHeaderInfo.ControllerIdAndRegionSizeInfo.ControllerId, rowTelemetryPacketInfo.AddressInfo.StartAddress, rowTelemetryPacketInfo.AddressInfo.EndAddress);
            switch (cachedInfo.ValidationResult)
            {
                case ValidationResult.Validated:
                    var validatedPacketInfo = new ValidatedRowPacketInfo(rowTelemetryPacketInfo, new SampleDataProcessingContext(cachedInfo.ParameterCalcInfos));
                    validatedMessageBlockInfos.Add(validatedPacketInfo);
                    break;
                case ValidationResult.Retry:
                    obj.BufferToRetry(cachedInfo.BufferReason);
                    break;
                case ValidationResult.Discard:
                    messageValidatorMetricUpdater?.IncDiscardMessageCount(obj.SessionKey, obj.DataSource, RowLabel, 1);
                    break;
            }
        }

        /// <summary>
        /// Periodic entries are keyed by session and the parameter id from the block id.
        /// </summary>
        private void ValidatePeriodicInfo(PeriodicTelemetryPacketInfo periodicTelemetryPacketInfo, IBufferedMessageBlockInfo obj, IList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            var cachedPeriodicInfo = this.validationCache.GetPeriodicCacheInfo(obj.SessionKey, periodicTelemetryPacketInfo.PeriodicHeaderInfo.BlockIdInfo.ParamId);

            // Discard keeps the entry's current version and changes the object the cache returned,
            // so the switch below takes the Discard branch for this packet.
            if(periodicTelemetryPacketInfo.PeriodicHeaderInfo.PeriodicBlockIdInfo.IntervalInNanoseconds == 0)
            {
                //If the interval was set to 0 in the packet, its considered as end of the periodic sample and is discarded from further processing
                cachedPeriodicInfo.Discard(cachedPeriodicInfo.Version);
            }

            switch (cachedPeriodicInfo.ValidationResult)
            {
                case ValidationResult.Validated:
                    var validatedPacketInfo = new ValidatedPeriodicPacketInfo(periodicTelemetryPacketInfo, new SampleDataProcessingContext(cachedPeriodicInfo.ParameterCalcInfos));
                    validatedMessageBlockInfos.Add(validatedPacketInfo);
                    break;
                case ValidationResult.Retry:
                    obj.BufferToRetry(cachedPeriodicInfo.BufferReason);
                    break;
                case ValidationResult.Discard:
                    messageValidatorMetricUpdater?.IncDiscardMessageCount(obj.SessionKey, obj.DataSource, PeriodicLabel, 1);
                    break;
            }
        }

        /// <summary>
        /// Event entries are keyed by session and event id; a validated event carries the cached
        /// description instead of calculation infos, and only the inner EventPacketInfo is emitted.
        /// </summary>
        private void ValidateEventInfo(EventPacketBlockInfo eventPacketBlockInfo, IBufferedMessageBlockInfo obj, IList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            var cachedEventInfo = this.validationCache.GetEventCachedInfo(obj.SessionKey, eventPacketBlockInfo.EventId);
            switch (cachedEventInfo.ValidationResult)
            {
                case ValidationResult.Validated:
                    var validatedPacketInfo = new ValidatedEventPacketInfo(eventPacketBlockInfo.EventPacketInfo, new EventDataProcessingContext(cachedEventInfo.EventDescriptionInfo));
                    validatedMessageBlockInfos.Add(validatedPacketInfo);
                    break;
                case ValidationResult.Retry:
                    obj.BufferToRetry(cachedEventInfo.BufferReason);
                    break;
                case ValidationResult.Discard:
                    messageValidatorMetricUpdater?.IncDiscardMessageCount(obj.SessionKey, obj.DataSource, EventLabel, 1);
                    break;
            }
        }

        private void ValidateCanInfo(CanTelemetryPacketInfo canTelemetryPacketInfo, IList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            // CAN packets skip the cache: exactly 16 data words pass, and any other count is
            // discarded at once and never retried. The discard is counted under the packet's own
            // session key and data source, since no buffered wrapper is passed in.
            if(canTelemetryPacketInfo.DataWords.Words.Length != 16)
            {
                messageValidatorMetricUpdater?.IncDiscardMessageCount(canTelemetryPacketInfo.SessionKey, canTelemetryPacketInfo.DataSource, CanLabel, 1);
                return;
            }

            var validatedPacketInfo = new ValidatedCanPacketInfo(canTelemetryPacketInfo);
            validatedMessageBlockInfos.Add(validatedPacketInfo);
        }

        /// <summary>
        /// Synchro entries are keyed like periodic ones, by session and parameter id, and a
        /// validated packet also carries the cached byte order.
        /// </summary>
        private void ValidateSynchroInfo(SynchroTelemetryPacketInfo synchroTelemetryPacketInfo, IBufferedMessageBlockInfo obj, IList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            var cachedSynchroInfo = this.validationCache.GetSynchroCacheInfo(obj.SessionKey, synchroTelemetryPacketInfo.SynchroHeaderInfo.BlockIdInfo.ParamId);
            switch (cachedSynchroInfo.ValidationResult)
            {
                case ValidationResult.Validated:
                    var validatedPacketInfo = new ValidatedSynchroPacketInfo(synchroTelemetryPacketInfo, new SynchroDataProcessingContext(cachedSynchroInfo.ParameterCalcInfos, cachedSynchroInfo.ByteOrder));
                    validatedMessageBlockInfos.Add(validatedPacketInfo);
                    break;
                case ValidationResult.Retry:
                    obj.BufferToRetry(cachedSynchroInfo.BufferReason);
                    break;
                case ValidationResult.Discard:
                    messageValidatorMetricUpdater?.IncDiscardMessageCount(obj.SessionKey, obj.DataSource, SynchroLabel, 1);
                    break;
            }
        }

    }
}
