/*
 * Decodes a list of data buffers and publishes all message-block infos of one data buffer in a
 * single call to the info handler. Start-of-session, end-of-session and coverage-cursor records
 * bypass quad parsing and each yield one info of their own. Every other buffer is parsed into
 * quads, and each quad's blocks are parsed into one array sized for the whole buffer. A running
 * block counter kept in a field spans Handle calls and numbers each info produced.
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

internal sealed class HighBatchingDataBufferHandler : IDataBufferHandler
{
    private readonly ILogger logger;
    private readonly IQuadParser quadParser;
    private readonly IMessageBlockParser messageBlockParser;
    private readonly IMessageBlockInfoHandler messageBlockInfoHandler;
    private readonly IQuadDecoderMetricsUpdater? metricsUpdater;

    /// <summary>
    /// Advances once per control record and once per parsed block, and persists across Handle
    /// calls. It returns to zero only after an end-of-session record or a coverage cursor handled
    /// without error. Example from zero: start-of-session gets 1, a buffer with 4 blocks gets 2 to
    /// 5, end-of-session gets 6, then the counter resets.
    /// </summary>
    private ulong messageBlockCounter = 0;

    public HighBatchingDataBufferHandler(ILogger logger,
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
        // Any exception not caught inside the loop is logged here and ends the call, so buffers
        // after the failing one in the list are not processed.
        try
        {
            foreach (DataBuffer dataBuffer in dataBuffers)
            {
                // Each buffer is disposed when its iteration ends, including on continue or an
                // exception.
                using (dataBuffer)
                {
                    string sessionKey = dataBuffer.SessionKey;
                    string quadSource = dataBuffer.DataSource;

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
                                // BitConverter.ToUInt64 reads the buffer's first eight bytes in
                                // the machine's byte order and throws if the buffer is null or
                                // shorter than eight bytes. Such a failure is logged below and
                                // leaves the counter unreset.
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

                        // Start-of-session takes a counter value but does not reset the counter.
                        var messageBlockInfo = new StartOfSessionBlockInfo(quadSource,
                            sessionKey,
                            dataBuffer.PackageId,
                            messageBlockCounter,
                            dataBuffer.TimestampEpoch.Offset, dataBuffer.OffloadData);
                        messageBlockInfoHandler.Handle([ messageBlockInfo ]);
                        continue;
                    }

                    IBaseQuad[] quads = quadParser.Parse(dataBuffer);

                    // One slot per message block across all quads of the buffer, so later
                    // positions stay aligned when a quad fails; with no quads, an empty array is
                    // still handed on.
                    var messageBlockInfos = new IMessageBlockInfo[quads.Sum(i => i.MessageBlockSection.MessageBlocks.Length)];

                    var index = 0;
                    foreach (IBaseQuad quad in quads)
                    {
                        var quadStartIndex = index;
                        try
                        {
                            foreach (var messageBlock in quad.MessageBlockSection.MessageBlocks)
                            {
                                messageBlockCounter++;
                                messageBlockInfos[index] = messageBlockParser.Parse(messageBlock,
                                    quad.AuxDataInfo,
                                    quadSource,
                                    sessionKey,
                                    dataBuffer.PackageId,
                                    messageBlockCounter);
                                index++;
                            }
                        }
                        catch (InvalidDataException ex)
                        {
                            logger.Warning("Unable to process quad due to " + ex.Message);

                            // Rewinds to the quad's first slot and fills all its slots with
                            // placeholders, overwriting infos already parsed for it; the counter
                            // keeps the increments made before the failure.
                            index = quadStartIndex;
                            for (var i = 0; i < quad.MessageBlockSection.MessageBlocks.Length; i++)
                            {
                                messageBlockInfos[index] = new EmptyMessageBlockInfo(PacketType.Monitoring); // we really don't care much here
                                index++;
                            }
                        }
                    }

                    // A single publish per data buffer, after every quad has been handled.
                    messageBlockInfoHandler.Handle(messageBlockInfos);

                    // The published count includes placeholder infos.
                    metricsUpdater?.IncNumberOfPublishedMessageBlocks(sessionKey, quadSource, messageBlockInfos.Length);

                    // The buffer, quad and byte metrics are recorded only when a metrics updater
                    // was supplied.
                    if (metricsUpdater == null) continue;

                    metricsUpdater.IncNumberOfProcessedDataBuffer(sessionKey, quadSource, 1);
                    metricsUpdater.IncNumberOfProcessedQuads(sessionKey, quadSource, (uint)quads.Length);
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
