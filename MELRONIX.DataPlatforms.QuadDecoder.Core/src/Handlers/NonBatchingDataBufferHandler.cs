/*
 * Decodes a list of data buffers and publishes every message-block info on its own, in a separate
 * call to the info handler as soon as the block is parsed. Start-of-session, end-of-session and
 * coverage-cursor records each become a single info without quad parsing. Other buffers are parsed
 * into quads, and each quad's blocks are parsed and published in order. They are numbered by a
 * block counter kept in a field across Handle calls.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Handlers;

internal sealed class NonBatchingDataBufferHandler : IDataBufferHandler
{
    private readonly ILogger logger;
    private readonly IQuadParser quadParser;
    private readonly IMessageBlockParser messageBlockParser;
    private readonly IMessageBlockInfoHandler messageBlockInfoHandler;
    private readonly IQuadDecoderMetricsUpdater? metricsUpdater;

    /// <summary>
    /// Shared numbering for control infos and block infos; reset to zero after end-of-session and
    /// after a coverage cursor published without error, but not after start-of-session.
    /// </summary>
    private ulong messageBlockCounter = 0;

    public NonBatchingDataBufferHandler(ILogger logger,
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
        // An exception not handled inside the loop is logged and ends the call, leaving later
        // buffers in the list unprocessed.
        try
        {
            foreach (DataBuffer dataBuffer in dataBuffers)
            {
                using (dataBuffer)
                {
                    string sessionKey = dataBuffer.SessionKey;
                    string quadSource = dataBuffer.DataSource;

                    // Control records skip quad parsing, and each takes the next counter value
                    // before its kind is tested.
                    if (dataBuffer.RecordDataType == RecordDataType.EndOfSession ||
                        dataBuffer.RecordDataType == RecordDataType.StartOfSession ||
                        dataBuffer.RecordDataType == RecordDataType.CoverageCursor)
                    {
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
                                // Throws if the buffer is null or holds fewer than eight bytes;
                                // the catch logs it, the counter is kept, and the loop moves on.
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

                    // Quad parsing runs outside the per-quad try, so its failures reach the outer
                    // catch and end the call.
                    IBaseQuad[] quads = quadParser.Parse(dataBuffer);

                    foreach (IBaseQuad quad in quads)
                    {
                        try
                        {
                            foreach (var messageBlock in quad.MessageBlockSection.MessageBlocks)
                            {
                                messageBlockCounter++;
                                var messageBlockInfo = messageBlockParser.Parse(messageBlock,
                                    quad.AuxDataInfo,
                                    quadSource,
                                    sessionKey,
                                    dataBuffer.PackageId,
                                    messageBlockCounter);
                                // Published immediately, so if a later block of the same quad
                                // throws InvalidDataException, blocks already sent stay sent and
                                // the rest of the quad is skipped with no placeholders.
                                messageBlockInfoHandler.Handle([ messageBlockInfo ]);
                            }

                            // Reached only when every block of the quad parsed, so a failed quad
                            // adds nothing to the published count, even for blocks already sent.
                            metricsUpdater?.IncNumberOfPublishedMessageBlocks(sessionKey, quadSource, (uint)quad.MessageBlockSection.MessageBlocks.Length);
                        }
                        catch (InvalidDataException ex)
                        {
                            // Logs and moves to the next quad; the counter keeps the values used
                            // by the failed quad's blocks.
                            logger.Warning("Unable to process quad due to " + ex.Message);
                        }
                    }

                    // Per-buffer metrics are recorded only with an updater and only after all
                    // quads, so the quad count includes failed quads.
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
