/*
 * Dispatches a block of validated messages, one at a time, to the handler for each message's
 * runtime type. For periodic packets, the packet's telemetry type chooses between the compressed
 * and uncompressed handler. Each message counts once toward the input metric before dispatch, and
 * toward the output metric only after its handler returns. Failures are logged and contained per
 * message, so the rest of the block is still processed, and input exceeds output by one for each
 * failed message.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class ValidatedMessageBlockInfoHandler : IValidatedMessageBlockInfoHandler
    {
        private readonly ILogger logger;
        /// <summary>
        /// The two periodic fields share a type and are told apart only by constructor position.
        /// </summary>
        private readonly IHandler<ValidatedPeriodicPacketInfo> periodicPacketHandler;
        private readonly IHandler<ValidatedPeriodicPacketInfo> compressedPeriodicPacketHandler;
        private readonly IHandler<ValidatedSynchroPacketInfo> synchroPacketHandler;
        private readonly IHandler<ValidatedRowPacketInfo> rowPacketHandler;
        private readonly IHandler<ValidatedCanPacketInfo> canPacketHandler;
        private readonly IHandler<ValidatedEventPacketInfo> eventPacketHandler;
        private readonly IHandler<ValidatedLapPacketInfo> statsPacketInfoHandler;
        private readonly IHandler<ValidatedStartOfSessionInfo> sessionStartInfoHandler;
        private readonly IHandler<ValidatedEndOfSessionInfo> sessionEndInfoHandler;
        private readonly IHandler<ValidatedCoverageCursorInfo> coverageCursorInfoHandler;
        /// <summary>
        /// May be null; every use goes through ?., so metrics are then skipped.
        /// </summary>
        private readonly IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater;

        public ValidatedMessageBlockInfoHandler(
            ILogger logger,
            IHandler<ValidatedPeriodicPacketInfo> periodicPacketHandler,
            IHandler<ValidatedPeriodicPacketInfo> compressedPeriodicPacketHandler,
            IHandler<ValidatedSynchroPacketInfo> synchroPacketHandler,
            IHandler<ValidatedRowPacketInfo> rowPacketHandler,
            IHandler<ValidatedCanPacketInfo> canPacketHandler,
            IHandler<ValidatedEventPacketInfo> eventPacketHandler,
            IHandler<ValidatedLapPacketInfo> statsPacketInfoHandler,
            IHandler<ValidatedStartOfSessionInfo> sessionStartInfoHandler,
            IHandler<ValidatedEndOfSessionInfo> sessionEndInfoHandler,
            IHandler<ValidatedCoverageCursorInfo> coverageCursorInfoHandler,
            IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater)
        {
            this.logger = logger;
            this.periodicPacketHandler = periodicPacketHandler;
            this.compressedPeriodicPacketHandler = compressedPeriodicPacketHandler;
            this.synchroPacketHandler = synchroPacketHandler;
            this.rowPacketHandler = rowPacketHandler;
            this.canPacketHandler = canPacketHandler;
            this.eventPacketHandler = eventPacketHandler;
            this.statsPacketInfoHandler = statsPacketInfoHandler;
            this.sessionStartInfoHandler = sessionStartInfoHandler;
            this.sessionEndInfoHandler = sessionEndInfoHandler;
            this.coverageCursorInfoHandler = coverageCursorInfoHandler;
            this.engineeringConversionMetricUpdater = engineeringConversionMetricUpdater;
        }

        /// <summary>
        /// A null list throws from the foreach outside any try block, so it is not caught;
        /// exceptions from individual messages are caught.
        /// </summary>
        public void Handle(IReadOnlyList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            foreach (IValidatedMessageBlockInfo validatedMessageBlockInfo in validatedMessageBlockInfos)
            {
                try
                {
                    // Counted before dispatch so that failing messages still register as input.
                    // With a null element and a non-null updater, reading SessionKey throws
                    // NullReferenceException here. With a null updater, the arguments are not
                    // evaluated, so the null reaches the switch, matches no type pattern and hits
                    // default. Both cases end in the catch.
                    engineeringConversionMetricUpdater?.IncrementServiceInput(validatedMessageBlockInfo.SessionKey, validatedMessageBlockInfo.DataSource, 1);

                    // Runtime type pattern matching runs the first case whose type the message is
                    // an instance of. If one of these types derived from another, a base case
                    // listed earlier would take it.
                    switch (validatedMessageBlockInfo)
                    {
                        case ValidatedStartOfSessionInfo startOfSessionInfo:
                            sessionStartInfoHandler.Handle(startOfSessionInfo);
                            break;

                        case ValidatedEndOfSessionInfo endOfSessionInfo:
                            sessionEndInfoHandler.Handle(endOfSessionInfo);
                            break;

                        case ValidatedCoverageCursorInfo coverageCursorInfo:
                            coverageCursorInfoHandler.Handle(coverageCursorInfo);
                            break;

                        case ValidatedCanPacketInfo canPacketInfo:
                            canPacketHandler.Handle(canPacketInfo);
                            break;

                        case ValidatedEventPacketInfo eventPacketInfo:
                            eventPacketHandler.Handle(eventPacketInfo);
                            break;

                        case ValidatedPeriodicPacketInfo periodicPacketInfo:
                            // Only the periodic case looks inside the packet: the header's block
                            // format telemetry type decides which of the two same-typed periodic
                            // handlers runs.
                            var telemetryPacketType = periodicPacketInfo.PeriodicTelemetryPacketInfo.HeaderInfo.BlockFormatInfo.TelemetryPacketType;
                            if (telemetryPacketType.IsPacketCompressed())
                            {
                                compressedPeriodicPacketHandler.Handle(periodicPacketInfo);
                            }
                            else
                            {
                                periodicPacketHandler.Handle(periodicPacketInfo);
                            }

                            break;

                        case ValidatedSynchroPacketInfo validatedSynchroPacketInfo:
                            synchroPacketHandler.Handle(validatedSynchroPacketInfo);
                            break;

                        case ValidatedLapPacketInfo validatedStatsPacketInfo:
                            statsPacketInfoHandler.Handle(validatedStatsPacketInfo);
                            break;

                        case ValidatedRowPacketInfo rowPacketInfo:
                            rowPacketHandler.Handle(rowPacketInfo);
                            break;

                        default:
                            // Unrecognised types throw inside the try, so they are logged like any
                            // handler failure and the loop continues.
                            throw new ArgumentOutOfRangeException(nameof(validatedMessageBlockInfo));
                    }

                    // Reached only when the handler returned normally, so each failure leaves
                    // input one higher than output.
                    engineeringConversionMetricUpdater?.IncrementServiceOutput(validatedMessageBlockInfo.SessionKey, validatedMessageBlockInfo.DataSource, 1);
                }
                catch (Exception ex)
                {
                    // The message text combines the item's ToString and the full exception. An
                    // exception thrown by the logger itself escapes the loop.
                    logger.Error($"Error processing {validatedMessageBlockInfo} {ex}");
                }
            }
        }
    }
}
