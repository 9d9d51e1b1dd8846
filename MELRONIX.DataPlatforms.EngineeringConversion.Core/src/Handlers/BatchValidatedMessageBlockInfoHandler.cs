/*
 * Converts a batch of validated message blocks into packet DTOs and sends the whole batch
 * downstream in one call. Each block is matched by its concrete type. Session start, session end
 * and coverage cursor blocks each become one DTO built from the block's own fields. CAN, event,
 * periodic, synchro, lap and row blocks go to the matching injected parser, and periodic blocks
 * choose between two parsers by whether their packet type is compressed. Results collect in one
 * list in input order, and a failing block is logged without stopping the rest of the batch.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    /// <summary>
    /// The result list is local to each Handle call, so no state from one batch carries over to the
    /// next.
    /// </summary>
    internal sealed class BatchValidatedMessageBlockInfoHandler : IValidatedMessageBlockInfoHandler
    {
        private readonly ILogger logger;

        private readonly IPeriodicPacketInfoParser periodicPacketInfoParser;
        /// <summary>
        /// This parser is used only for periodic blocks whose telemetry packet type reports
        /// compression. Both periodic parsers share one interface, so their roles are fixed by
        /// constructor argument order.
        /// </summary>
        private readonly IPeriodicPacketInfoParser compressedPeriodicPacketParser;

        private readonly ISynchroPacketInfoParser synchroPacketInfoParser;
        private readonly IRowPacketInfoParser rowPacketInfoParser;
        private readonly ICanPacketInfoParser canPacketInfoParser;
        private readonly IEventPacketInfoParser eventPacketInfoParser;
        private readonly ILapPacketInfoParser lapPacketInfoParser;

        /// <summary>
        /// May be null: every use goes through the null-conditional operator, so metrics are
        /// skipped when no updater is supplied.
        /// </summary>
        private readonly IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater;

        /// <summary>
        /// Receives the complete list of converted packets once per Handle call.
        /// </summary>
        private readonly IHandler<IReadOnlyList<IPacketDto>> dtoPacketsHandler;

        public BatchValidatedMessageBlockInfoHandler(
            ILogger logger,
            IPeriodicPacketInfoParser periodicPacketInfoParser,
            IPeriodicPacketInfoParser compressedPeriodicPacketParser,
            ISynchroPacketInfoParser synchroPacketInfoParser,
            IRowPacketInfoParser rowPacketInfoParser,
            ICanPacketInfoParser canPacketInfoParser,
            IEventPacketInfoParser eventPacketInfoParser,
            ILapPacketInfoParser lapPacketInfoParser,
            IEngineeringConversionMetricUpdater engineeringConversionMetricUpdater,
            IHandler<IReadOnlyList<IPacketDto>> dtoPacketsHandler)
        {
            this.logger = logger;

            this.periodicPacketInfoParser = periodicPacketInfoParser;
            this.compressedPeriodicPacketParser = compressedPeriodicPacketParser;

            this.synchroPacketInfoParser = synchroPacketInfoParser;
            this.rowPacketInfoParser = rowPacketInfoParser;
            this.canPacketInfoParser = canPacketInfoParser;
            this.eventPacketInfoParser = eventPacketInfoParser;
            this.lapPacketInfoParser = lapPacketInfoParser;

            this.engineeringConversionMetricUpdater = engineeringConversionMetricUpdater;

            this.dtoPacketsHandler = dtoPacketsHandler;
        }

        /// <summary>
        /// An empty input still produces one downstream call, with an empty list.
        /// </summary>
        public void Handle(IReadOnlyList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            var resultPackets = new List<IPacketDto>();

            foreach (var block in validatedMessageBlockInfos)
            {
                try
                {
                    // Input is counted before conversion, so a block that later throws is counted
                    // as input but never as output.
                    this.engineeringConversionMetricUpdater?.IncrementServiceInput(block.SessionKey, block.DataSource, 1);

                    switch (block)
                    {
                        // Control blocks carry no sample data, so their DTO is built here directly
                        // rather than through a parser.
                        case ValidatedStartOfSessionInfo startOfSessionInfo:
                            resultPackets.AddRange(new[] { new SessionStartDto(startOfSessionInfo.DataSource, startOfSessionInfo.SessionKey, startOfSessionInfo.MessageId, startOfSessionInfo.DataBufferId, startOfSessionInfo.OffloadData) });
                            break;
                        case ValidatedEndOfSessionInfo endOfSessionInfo:
                            resultPackets.AddRange(new[] { new SessionEndDto(endOfSessionInfo.DataSource, endOfSessionInfo.SessionKey, endOfSessionInfo.MessageId, endOfSessionInfo.DataBufferId, endOfSessionInfo.OffloadData) });
                            break;
                        case ValidatedCoverageCursorInfo coverageCursorInfo:
                            resultPackets.AddRange(new[] { new CoverageCursorUpdateDto(coverageCursorInfo.DataSource, coverageCursorInfo.SessionKey, coverageCursorInfo.MessageId, coverageCursorInfo.DataBufferId, coverageCursorInfo.CoverageCursorBlockInfo.CoverageCursorTime, coverageCursorInfo.OffloadData) });
                            break;
                        case ValidatedCanPacketInfo canPacketInfo:
                            resultPackets.AddRange(this.canPacketInfoParser.Parse(canPacketInfo));
                            break;
                        case ValidatedEventPacketInfo eventPacketInfo:
                            resultPackets.AddRange(this.eventPacketInfoParser.Parse(eventPacketInfo));
                            break;
                        case ValidatedPeriodicPacketInfo periodicPacketInfo:
                            // The compression flag is read from the block format in the packet
                            // header; a compressed type routes to compressedPeriodicPacketParser
                            // and any other type to periodicPacketInfoParser.
                            if (periodicPacketInfo.PeriodicTelemetryPacketInfo.HeaderInfo.BlockFormatInfo.TelemetryPacketType.IsPacketCompressed())
                            {
                                resultPackets.AddRange(this.compressedPeriodicPacketParser.Parse(periodicPacketInfo));
                            }
                            else
                            {
                                resultPackets.AddRange(this.periodicPacketInfoParser.Parse(periodicPacketInfo));
                            }
                            break;
                        case ValidatedSynchroPacketInfo synchroPacketInfo:
                            resultPackets.AddRange(this.synchroPacketInfoParser.Parse(synchroPacketInfo));
                            break;
                        case ValidatedLapPacketInfo lapPacketInfo:
                            resultPackets.AddRange(this.lapPacketInfoParser.Parse(lapPacketInfo));
                            break;
                        case ValidatedRowPacketInfo rowPacketInfo:
                            // The row parser yields pairs of a row packet and its error packets,
                            // and each row is added just ahead of its own errors. Pairs are added
                            // as they are enumerated, so an exception midway leaves the pairs
                            // already added in the list.
                            foreach ((RowDataPacketDto Item1, IReadOnlyList<ErrorPacketDto> Item2) info in this.rowPacketInfoParser.Parse(rowPacketInfo))
                            {
                                resultPackets.Add(info.Item1);
                                resultPackets.AddRange(info.Item2);
                            }
                            break;
                        // An unrecognised block type adds nothing but still reaches the output
                        // metric below, since only an exception skips that step.
                        default:
                            logger.Error("Invalid type for processing invalidated message handler");
                            break;
                    }

                    this.engineeringConversionMetricUpdater?.IncrementServiceOutput(block.SessionKey, block.DataSource, 1);
                }
                catch (System.Exception ex)
                {
                    // Catching per block keeps one bad block from discarding the others. Packets
                    // from earlier blocks, and any this block had already added, are still
                    // forwarded.
                    logger.Error($"Error processing {block} {ex}");
                }
            }

            // This call sits outside the loop and outside the try, so an exception thrown
            // downstream propagates to the caller.
            this.dtoPacketsHandler.Handle(resultPackets);
        }
    }
}
