/*
 * Decodes a batch of data buffers into message block infos and hands them to the block info
 * handler. Session marker buffers (start, end and coverage cursor) each become a single block info
 * that is published at once. Every other buffer is parsed into quads, and their message blocks are
 * parsed one by one and collected for a single publish after the loop. A block counter kept on the
 * instance numbers every block, markers included, and carries over between calls until an
 * end-of-session or coverage cursor resets it. When an updater is given, metrics are counted per
 * data buffer and once for the whole batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Handlers
{
    internal sealed class ExtraHighBatchingDataBufferHandler : IDataBufferHandler
    {
        private readonly ILogger logger;
        private readonly IQuadParser quadParser;
        private readonly IMessageBlockParser messageBlockParser;
        private readonly IMessageBlockInfoHandler messageBlockInfoHandler;
        private readonly IQuadDecoderMetricsUpdater metricsUpdater;
        /// <summary>
        /// Block number shared by every Handle call on this instance. Each marker and each data
        /// message block takes the next value, and it only returns to 0 after an end-of-session or
        /// a coverage cursor that was handled without error.
        /// </summary>
        private ulong messageBlockCounter;
        
        
        /// <summary>
        /// The metrics updater is optional; when it is null every metrics call below is skipped and
        /// decoding is unaffected.
        /// </summary>
        public ExtraHighBatchingDataBufferHandler(ILogger logger, IQuadParser quadParser, IMessageBlockParser messageBlockParser, IMessageBlockInfoHandler messageBlockInfoHandler, IQuadDecoderMetricsUpdater metricsUpdater = null)
        {
            this.logger = logger;
            this.quadParser = quadParser;
            this.messageBlockParser = messageBlockParser;
            this.messageBlockInfoHandler = messageBlockInfoHandler;
            this.metricsUpdater = metricsUpdater;
        }


        public void Handle(IReadOnlyList<DataBuffer> dataBuffers)
        {
            try
            {
                // Collects data block infos from all buffers of the batch and is published in one
                // call after the loop. Marker infos are handed over inside the loop, so they reach
                // the handler ahead of data blocks from earlier buffers: a data buffer followed by
                // an EndOfSession publishes the end-of-session info first.
                var allMessageBlockInfos = new List<IMessageBlockInfo>();
                // Session key and data source are taken from each buffer in turn, so a batch may
                // end one session and start the next; the published-block count goes to the last
                // buffer's. An empty list throws here and is only logged by the outer catch.
                var sessionKey = dataBuffers[0].SessionKey;
                var dataSource = dataBuffers[0].DataSource;

                foreach (var buffer in dataBuffers)
                {
                    sessionKey = buffer.SessionKey;
                    dataSource = buffer.DataSource;
                    // Each buffer is disposed when its iteration ends, including marker buffers
                    // left through continue, so after the loop only the copied session key and
                    // data source are used.
                    using (buffer)
                    {
                        switch (buffer.RecordDataType)
                        {
                            case RecordDataType.EndOfSession:
                            case RecordDataType.StartOfSession:
                            case RecordDataType.CoverageCursor:
                                // Markers take a number too: with the counter at 5, a coverage
                                // cursor is sent as block 6 and the counter then goes back to 0.
                                messageBlockCounter++;
                                switch (buffer.RecordDataType)
                                {
                                    case RecordDataType.EndOfSession:
                                        // EndOfSession marks the end of the session and resets the counter,
                                        // so the next session starts numbering from 1.
                                        messageBlockInfoHandler.Handle(new IMessageBlockInfo[] { new EndOfSessionBlockInfo(dataSource, sessionKey, buffer.PackageId, messageBlockCounter, buffer.OffloadData) });
                                        messageBlockCounter = 0;
                                        break;
                                    case RecordDataType.CoverageCursor:
                                        try
                                        {
                                            // BitConverter reads the first eight bytes in the
                                            // machine's byte order, and fewer bytes throw. The
                                            // catch below then logs the error without resetting
                                            // the counter, so numbering continues from the
                                            // marker's number.
                                            messageBlockInfoHandler.Handle(new IMessageBlockInfo[] { new CoverageCursorBlockInfo(dataSource, sessionKey, buffer.PackageId, messageBlockCounter, BitConverter.ToUInt64(buffer.Buffer)) });
                                            messageBlockCounter = 0;
                                            break;
                                        }
                                        catch (Exception e)
                                        {
                                            logger.Error($"Unable to process coverage cursor: {e.Message}");
                                            break;
                                        }
                                    default:
                                        // The remaining marker type, StartOfSession, starts a session without
                                        // resetting the counter.
                                        messageBlockInfoHandler.Handle(new IMessageBlockInfo[] { new StartOfSessionBlockInfo(dataSource, sessionKey, buffer.PackageId, messageBlockCounter, buffer.TimestampEpoch.Offset, buffer.OffloadData) });
                                        break;
                                }
                                // Skips the data path below, so markers add nothing to the batch
                                // list or to the processing metrics.
                                continue;
                            default:
                                var quads = quadParser.Parse(buffer);
                                // One slot per message block across all quads; for example, quads
                                // with 3 and 2 blocks give 5 slots, filled from offsets 0 and 3.
                                var blockInfos = new IMessageBlockInfo[quads.Sum(i => i.MessageBlockSection.MessageBlocks.Length)];
                                var offset = 0;
                                foreach (var quad in quads)
                                {
                                    try
                                    {
                                        for (var j = 0; j < quad.MessageBlockSection.MessageBlocks.Length; j++)
                                        {
                                            messageBlockCounter++;
                                            blockInfos[offset + j] = messageBlockParser.Parse(quad.MessageBlockSection.MessageBlocks[j], quad.AuxDataInfo, dataSource, sessionKey, buffer.PackageId, messageBlockCounter);
                                        }
                                    }
                                    catch (InvalidDataException e)
                                    {
                                        // A failing block blanks the whole quad: all its slots,
                                        // even ones already parsed, become empty infos, while the
                                        // counter keeps the increments already made. With 4 blocks
                                        // and the third failing, the counter rises by 3 and all 4
                                        // slots are empty. Other exception types leave for the
                                        // outer catch, and then no data block of the batch is
                                        // published.
                                        logger.Warning($"Unable to process quad due to {e.Message}.");
                                        for (var j = 0; j < quad.MessageBlockSection.MessageBlocks.Length; j++)
                                        {
                                            blockInfos[offset + j] = new EmptyMessageBlockInfo(PacketType.Empty);
                                        }
                                    }

                                    // Advanced after a caught failure too, so a failed quad still
                                    // fills its own slot range and later quads do not shift.
                                    offset += quad.MessageBlockSection.MessageBlocks.Length;
                                }

                                allMessageBlockInfos.AddRange(blockInfos);
                                if (metricsUpdater == null)
                                {
                                    continue;
                                }

                                metricsUpdater.IncNumberOfProcessedDataBuffer(sessionKey, dataSource, 1);
                                metricsUpdater.IncNumberOfProcessedQuads(sessionKey, dataSource, (uint)quads.Length);
                                // A null byte array counts as zero processed bytes.
                                metricsUpdater.IncProcessedBytes(sessionKey, dataSource, (uint)(buffer.Buffer?.Length ?? 0));
                                break;
                        }
                    }
                }

                messageBlockInfoHandler.Handle(allMessageBlockInfos);
                // The count includes empty placeholder infos but no marker infos.
                metricsUpdater?.IncNumberOfPublishedMessageBlocks(sessionKey, dataSource, allMessageBlockInfos.Count);
            }
            catch (Exception e)
            {
                // Errors from any step, including the final publish, are logged rather than
                // rethrown, and markers already handed over stay handed over.
                logger.Error(e.ToString());
            }
        }
    }
}
