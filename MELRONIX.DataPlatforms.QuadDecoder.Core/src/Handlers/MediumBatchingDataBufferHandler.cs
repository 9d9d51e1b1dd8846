/*
 * Decodes a list of data buffers like the high-batching handler, but publishes one array of
 * message-block infos per quad instead of per data buffer. Control records (start-of-session,
 * end-of-session and coverage cursor) become single infos without quad parsing. For other buffers,
 * each quad's blocks are parsed in order into an array sized to that quad, and the array is sent
 * to the info handler before the next quad starts. The block counter field carries over between
 * calls.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Handlers;

internal sealed class MediumBatchingDataBufferHandler : IDataBufferHandler
{
    private readonly ILogger logger;
    private readonly IQuadParser quadParser;
    private readonly IMessageBlockParser messageBlockParser;
    private readonly IMessageBlockInfoHandler messageBlockInfoHandler;
    private readonly IQuadDecoderMetricsUpdater? metricsUpdater;

    /// <summary>
    /// Advances once per control record and once per parsed block, and is zeroed after
    /// end-of-session or after a coverage cursor handled without error; a start-of-session record
    /// only increments it.
    /// </summary>
    private ulong messageBlockCounter = 0;

    public MediumBatchingDataBufferHandler(ILogger logger,
        IQuadParser quadParser,
        IMessageBlockParser messageBlockParser,
        IMessageBlockInfoHandler messageBlockInfoHandler,
        IQuadDecoderMetricsUpdater? metricsUpdater = null)
    {
        this.logger = logger;
        this.quadParser = quadParser;
        this.messageBlockParser = messageBlockParser;
        this.messageBlockInfoHandler = messageBlockInfoHandler;
        this.metricsUpdater = metricsUpdater;
    }

    public void Handle(IReadOnlyList<DataBuffer> dataBuffers)
    {
        // Unexpected exceptions are logged and stop the whole call; the using block still disposes
        // the current buffer.
        try
        {
            foreach (DataBuffer dataBuffer in dataBuffers)
            {
                using (dataBuffer)
                {
                    string sessionKey = dataBuffer.SessionKey;
                    string quadSource = dataBuffer.DataSource;

                    if (dataBuffer.RecordDataType == RecordDataType.EndOfSession ||
                        dataBuffer.RecordDataType == RecordDataType.StartOfSession ||
                        dataBuffer.RecordDataType == RecordDataType.CoverageCursor)
                    {
                        // The increment happens before the record kind is split out, so each of
                        // the three control kinds takes the next counter value.
                        messageBlockCounter++;

                        if (dataBuffer.RecordDataType == RecordDataType.EndOfSession)
                        {
                            var eosMessageBlockInfo = new EndOfSessionBlockInfo(quadSource,
                                sessionKey,
                                dataBuffer.PackageId,
                                messageBlockCounter, dataBuffer.OffloadData);
                            messageBlockInfoHandler.Handle([ eosMessageBlockInfo ]);
                            messageBlockCounter = 0;
                            continue;
                        }

                        if (dataBuffer.RecordDataType == RecordDataType.CoverageCursor)
                        {
                            try
                            {
                                // The cursor value is the first eight buffer bytes as read by
                                // BitConverter.ToUInt64. A null or too-short buffer throws, the
                                // error is logged, and the counter is not reset.
                                var coverageCursorMessageBlockInfo = new CoverageCursorBlockInfo(quadSource,
                                    sessionKey,
                                    dataBuffer.PackageId,
                                    messageBlockCounter,
                                    BitConverter.ToUInt64(dataBuffer.Buffer));
                                messageBlockInfoHandler.Handle([ coverageCursorMessageBlockInfo ]);
                                messageBlockCounter = 0;
                            }
                            catch (Exception ex)
                            {
                                logger.Error("Unable to process coverage cursor: " + ex.Message);
                            }

                            continue;
                        }

                        var messageBlockInfo = new StartOfSessionBlockInfo(quadSource,
                            sessionKey,
                            dataBuffer.PackageId,
                            messageBlockCounter,
                            dataBuffer.TimestampEpoch.Offset, dataBuffer.OffloadData);
                        messageBlockInfoHandler.Handle([ messageBlockInfo ]);
                        continue;
                    }

                    // Parse runs outside the per-quad try, so an exception from it reaches the
                    // outer catch and ends the call.
                    IBaseQuad[] quads = quadParser.Parse(dataBuffer);

                    foreach (IBaseQuad quad in quads)
                    {
                        // Sized to this quad's block count, so index i matches block i.
                        var messageBlockInfos = new IMessageBlockInfo[quad.MessageBlockSection.MessageBlocks.Length];

                        try
                        {
                            for (var i = 0; i < quad.MessageBlockSection.MessageBlocks.Length; i++)
                            {
                                // Incremented before the parse, so a block that fails still uses
                                // up a counter value.
                                messageBlockCounter++;
                                messageBlockInfos[i] = messageBlockParser.Parse(quad.MessageBlockSection.MessageBlocks[i],
                                    quad.AuxDataInfo,
                                    quadSource,
                                    sessionKey,
                                    dataBuffer.PackageId,
                                    messageBlockCounter);
                            }
                        }
                        catch (InvalidDataException ex)
                        {
                            logger.Warning("Unable to process quad due to " + ex.Message);
                            // Replaces the whole quad's array with placeholders, discarding blocks
                            // that parsed before the failure, so the handler still gets one info
                            // per block.
                            for (int i = 0; i < messageBlockInfos.Length; i++)
                                messageBlockInfos[i] = new EmptyMessageBlockInfo(PacketType.Monitoring); // we really don't care much here
                        }

                        // Called once per quad, also for a quad with no blocks, which passes an
                        // empty array.
                        messageBlockInfoHandler.Handle(messageBlockInfos);

                        // Counted per quad, placeholders included.
                        metricsUpdater?.IncNumberOfPublishedMessageBlocks(sessionKey, quadSource, messageBlockInfos.Length);
                    }

                    // The buffer, quad and byte metrics are recorded once per buffer after all its
                    // quads, and only when an updater was given.
                    if (metricsUpdater == null) continue;

                    metricsUpdater.IncNumberOfProcessedDataBuffer(sessionKey, quadSource, 1);
                    metricsUpdater.IncNumberOfProcessedQuads(sessionKey, quadSource, (uint)quads.Length);
                    // A null buffer counts as zero bytes.
                    metricsUpdater.IncProcessedBytes(sessionKey, quadSource, (uint)(dataBuffer.Buffer?.Length ?? 0));
                }
            }
        }
        catch (Exception ex)
        {
            logger.Error(ex.ToString());
        }
    }
}
