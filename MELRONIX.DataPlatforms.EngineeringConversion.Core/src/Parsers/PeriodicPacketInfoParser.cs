/*
 * Converts a validated periodic telemetry packet into one PeriodicDataPacketDto per processing
 * group. The cache supplies the groups for the packet. For each group, binarySamplesExtractor
 * splits the packet's data words into rows, and each row is split into one column per parameter by
 * masking, shifting, converting and adding the group offset. Each DTO carries the packet's start
 * timestamp, the block's sample interval in nanoseconds, and the group's data format identifier
 * and parameter identifiers. A failing group is logged and skipped while the others continue.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters.Models;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class PeriodicPacketInfoParser : IPeriodicPacketInfoParser
{
    private readonly ILogger logger;
    private readonly IBinarySamplesExtractor binarySamplesExtractor;
    private readonly IValueConverterFactory valueConvertorFactory;
    private readonly ITimestampUtilities timestampUtilities;
    private readonly IPeriodicProcessingCache periodicProcessingCache;
        
    public PeriodicPacketInfoParser(ILogger logger, IBinarySamplesExtractor binarySamplesExtractor, IValueConverterFactory valueConverterFactory, ITimestampUtilities timestampUtilities, IPeriodicProcessingCache periodicProcessingCache)
    {
        this.logger = logger;
        this.binarySamplesExtractor = binarySamplesExtractor;
        this.valueConvertorFactory = valueConverterFactory;
        this.timestampUtilities = timestampUtilities;
        this.periodicProcessingCache = periodicProcessingCache;
    }
        
    public IReadOnlyList<PeriodicDataPacketDto> Parse(ValidatedPeriodicPacketInfo obj)
    {
        var result = new List<PeriodicDataPacketDto>();
        try
        {
            using var container          = obj;
            // The processing groups are looked up in periodicProcessingCache from the packet
            // instead of being rebuilt on each call.
            var info                     = periodicProcessingCache.Get(obj);
                
            // True for packets that IsPacketIncomplete does not call incomplete.
            var isCompletePacket         = !obj.PeriodicTelemetryPacketInfo.PeriodicHeaderInfo.BlockFormatInfo.TelemetryPacketType.IsPacketIncomplete();
            var words                    = obj.PeriodicTelemetryPacketInfo.DataWords.Words;
            var ts                       = obj.PeriodicTelemetryPacketInfo.PacketBaseSequence;
            var ni                       = obj.PeriodicTelemetryPacketInfo.PeriodicHeaderInfo.PeriodicBlockIdInfo.IntervalInNanoseconds;
            foreach (var item in info.ProcessingGroupItems)
            {
                try
                {
                    // Byte order, data type, sample size and the completeness flag all go to the
                    // extractor, which alone decides how many rows there are.
                    var rows = binarySamplesExtractor.Extract(words, item.ByteOrder, item.DataType, item.SampleSizeInWord, isCompletePacket);
                    var rowCount = rows.Count;
                    // Each column is sized to the row count, so columns[j].Values[i] holds
                    // parameter j of row i.
                    var columns = new SampleColumnDto[item.ColumnsCount];
                    for (var j = 0; j < item.ColumnsCount; j++)
                    {
                        columns[j] = new SampleColumnDto(rowCount);
                    }

                    var offset = item.Offset;
                    for (var i = 0; i < rowCount; i++)
                    {
                        var sampleWithTime = rows[i];
                        for (var j = 0; j < item.ColumnsCount; j++)
                        {
                            var info1  = item.ParameterCalcInfo[j];
                            // The byte order here is fixed to little-endian, unlike the per-group
                            // order passed to the extractor, and the value is read from offset 0
                            // of each row's data.
                            var masker = new BitMasker(info1.DataBitMask, Contracts.Specification.Entities.ByteOrder.LittleEndian, info1.BitShift);
                            var value = masker.ConvertToDouble(info1.DataType, sampleWithTime.Data, 0);
                            var converted = valueConvertorFactory.Create(info1.Conversion).Convert(value);
                            // The group offset is added after conversion, so a converted 12.5 with
                            // an offset of 2 becomes 14.5.
                            var final = converted + offset;
                            // Every cell is marked Valid and not in error; nothing in this loop
                            // marks a sample as bad.
                            columns[j].Values[i] = new DoubleSample(final, DataStatus.Valid, false);
                        }
                    }

                    // All groups share the start timestamp and interval from the packet header;
                    // only the format, application name and identifiers differ per group.
                    result.Add(new PeriodicDataPacketDto(item.DataFormatId,
                        timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.MessageBlockInfo.AuxDataInfo.TimestampBaseEpoch, ts), ni, columns, obj.DataSource, obj.SessionKey, item.AppName, obj.DataBufferId, obj.MessageId, item.ParameterIdentifiers, obj.OffloadData));
                }
                catch (Exception e)
                {
                    // Catching here drops only this group's DTO; groups added earlier and groups
                    // processed later still appear in result.
                    logger.Error($"Exception processing periodic data {e}");
                }
            }
            return result;
        }
        catch (Exception e)
        {
            // The outer handler covers the cache lookup and the header reads, so a failure before
            // the loop returns an empty list.
            logger.Error($"Exception processing periodic data {e}");
            return result;
        }
    }
}
