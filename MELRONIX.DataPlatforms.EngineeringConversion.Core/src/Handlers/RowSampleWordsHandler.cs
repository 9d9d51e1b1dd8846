/*
 * Converts one row of raw sample words into engineering values and emits one row data packet per
 * application name found in the row. Each group's parameter data format id comes from an in-memory
 * cache keyed by data source and parameter ids, or from the data format manager service on a miss.
 * Every item in the group is then converted with the row data converter. An error packet is also
 * emitted for a group when any of its values trips the error check. An exception ends processing
 * of the remaining groups and is logged rather than rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class RowSampleWordsHandler : IHandler<RowSampleWordsInfo>
    {
        private readonly ILogger logger;
        private readonly IRowDataConverter dataConverter;
        private readonly IHandler<ErrorPacketInfo> errorPacketDtoHandler;
        private readonly IHandler<RowDataPacketDto> rowDataPacketDtoHandler;
        private readonly IDataFormatManagerServiceClient dataFormatManagerServiceClient;
        private readonly ITimestampUtilities timestampUtilities;

        /// <summary>
        /// Shared across calls and never cleared, so a format id fetched once for a data source and
        /// parameter list is reused for the life of this handler.
        /// </summary>
        private readonly IDictionary<string, ulong> knownDataFormats;

        public RowSampleWordsHandler(
            ILogger logger,
            IRowDataConverter dataConverter,
            IHandler<RowDataPacketDto> rowDataPacketDtoHandler,
            IHandler<ErrorPacketInfo> errorPacketDtoHandler,
            IDataFormatManagerServiceClient dataFormatManagerServiceClient,
            ITimestampUtilities timestampUtilities)
        {
            this.logger = logger;
            this.dataConverter = dataConverter;
            this.errorPacketDtoHandler = errorPacketDtoHandler;
            this.rowDataPacketDtoHandler = rowDataPacketDtoHandler;
            this.dataFormatManagerServiceClient = dataFormatManagerServiceClient;
            this.timestampUtilities = timestampUtilities;
            this.knownDataFormats = new ConcurrentDictionary<string, ulong>();
        }

        public void Handle(RowSampleWordsInfo obj)
        {
            try
            {
                // Groups appear in order of each app name's first occurrence, and items keep their
                // order within a group. An item's position in its group becomes its index in the
                // sample row.
                var groupedItems = obj.RowSampleWords.GroupBy(i => i.ParameterCalcInfo.AppName);

                foreach (var items in groupedItems)
                {
                    // count sizes the sample row and bounds the loop below, so Values holds
                    // exactly one slot per item in the group.
                    var count = items.Count();
                    var parameterIds = items.Select(x => x.ParameterCalcInfo.Identifier).ToList();

                    if (parameterIds.Count == 0)
                    {
                        return;
                    }

                    // Example: data source "S" with identifiers 10 and 20 gives the key "S1020".
                    // Identifiers are joined in group order, so the same parameters in another
                    // order form a different key.
                    var key = obj.DataSource + string.Concat(parameterIds);

                    // On a miss the service is called and its answer stored, so later rows with
                    // the same key skip the service call.
                    if (!this.knownDataFormats.TryGetValue(key, out var parameterDataFormatId))
                    {
                        parameterDataFormatId = this.dataFormatManagerServiceClient.GetParameterDataFormatId(obj.DataSource, parameterIds);
                        this.knownDataFormats[key] = parameterDataFormatId;
                    }

                    var containsError = false;
                    var sampleRow = new SampleRowDto(count);

                    for (int i = 0; i < count; i++)
                    {
                        var item = items.ElementAt(i);
                        var parameterCalcInfo = item.ParameterCalcInfo;

                        // Every item is read as big-endian, using the data type, offset, bit mask,
                        // shift and conversion from its calc info.
                        var doubleSample = this.dataConverter.Convert(new BinaryRowDataInfo(
                                                                          ByteOrder.BigEndian,
                                                                          parameterCalcInfo.DataType,
                                                                          parameterCalcInfo.Offset,
                                                                          parameterCalcInfo.DataBitMask,
                                                                          parameterCalcInfo.BitShift,
                                                                          item,
                                                                          parameterCalcInfo.Conversion));
                        sampleRow.Values[i] = doubleSample;

                        // The group is flagged when at least one item has error definitions and
                        // its value, rounded to a whole number, differs from LastErrorValue. With
                        // LastErrorValue 4, a value of 3.6 rounds to 4 and does not flag the
                        // group, but 2.4 rounds to 2 and does.
                        containsError |= parameterCalcInfo.ErrorDefinitionInfos != null
                                          && parameterCalcInfo.ErrorDefinitionInfos.Any()
                                          && Math.Round(doubleSample.Value) != parameterCalcInfo.LastErrorValue;
                    }

                    // The timestamp is shifted from the local base epoch to Unix epoch
                    // nanoseconds, and items.Key, the app name, tags the packet.
                    var rowDataPacket = new RowDataPacketDto(
                        parameterDataFormatId,
                        this.timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.TimestampBaseEpoch, obj.TimeStamp),
                        sampleRow,
                        obj.DataSource,
                        obj.SessionKey,
                        items.Key,
                        obj.DataBufferId,
                        obj.MessageId,
                        parameterIds,
                        obj.OffloadData);

                    // The row packet is sent before any error packet for the same group.
                    this.rowDataPacketDtoHandler.Handle(rowDataPacket);

                    if (containsError)
                    {
                        // The error packet receives the full list of the row's sample words
                        // together with this group's sample row, and its timestamp is computed
                        // again in the same way.
                        var packetInfo = new ErrorPacketInfo(obj.RowSampleWords, sampleRow, obj.SessionKey, obj.DataSource, this.timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.TimestampBaseEpoch, obj.TimeStamp));
                        this.errorPacketDtoHandler.Handle(packetInfo);
                    }
                }
            }
            catch (Exception e)
            {
                // The try wraps the whole loop, so a failure in one group skips every later group
                // of the same row. Packets already sent for earlier groups stand.
                logger.Error($"exception processing row sample {e}");
            }
        }
    }
}
