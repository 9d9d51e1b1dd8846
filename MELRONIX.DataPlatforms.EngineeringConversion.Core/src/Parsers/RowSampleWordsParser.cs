/*
 * Turns a packet's extracted row samples into one RowDataPacketDto per app name, converting each
 * sample to a double and attaching error packets when any sample signals an error. Data format ids
 * are fetched from the service once per data source and identifier list and kept in a per-instance
 * dictionary. A failing group is logged and skipped while the remaining groups still run, and a
 * failure outside the loop returns the groups finished so far.
 */
#region

using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;
#endregion

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class RowSampleWordsParser : IRowSampleWordsInfoParser
{
  private readonly IRowDataConverter dataConverter;

  private readonly IDataFormatManagerServiceClient dataFormatManagerServiceClient;

  private readonly IErrorPacketInfoParser errorPacketInfoParser;

  /// <summary>
  /// The key is the data source followed directly by the group's identifiers in order, with no
  /// separator, and entries are never removed.
  /// </summary>
  private readonly IDictionary<string, ulong> knownDataFormats;
  private readonly ILogger logger;
  private readonly ITimestampUtilities timestampUtilities;

  public RowSampleWordsParser(ILogger logger,
    IRowDataConverter dataConverter,
    IErrorPacketInfoParser errorPacketInfoParser,
    IDataFormatManagerServiceClient dataFormatManagerServiceClient,
    ITimestampUtilities timestampUtilities)
  {
    this.logger = logger;
    this.dataConverter = dataConverter;
    this.errorPacketInfoParser = errorPacketInfoParser;
    this.dataFormatManagerServiceClient = dataFormatManagerServiceClient;
    this.timestampUtilities = timestampUtilities;
    knownDataFormats = new Dictionary<string, ulong>();
  }

  public IReadOnlyList<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)> Parse(RowSampleWordsInfo obj)
  {
    var list = new List<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)>();
    try
    {
      // obj is disposed only when the loop ends, so the error parser, which receives obj, runs
      // before disposal.
      using (obj)
      {
        // Groups keep the order of obj.RowSampleWords, so Values[i] and parameterNames[i] refer to
        // the same parameter.
        var parameterSampleGroups = obj.RowSampleWords.GroupBy(i => i.ParameterCalcInfo.AppName);

        foreach (var parameterSampleGroup in parameterSampleGroups)
        {
          try
          {
            var sampleCount = parameterSampleGroup.Count();
            var parameterNames = parameterSampleGroup.Select(x => x.ParameterCalcInfo.Identifier).ToList();
            if (parameterNames.Count == 0)
            {
              continue;
            }

            var key = obj.DataSource + string.Concat(parameterNames);

            if (!knownDataFormats.TryGetValue(key, out var dataFormatId))
            {
              dataFormatId = dataFormatManagerServiceClient.GetParameterDataFormatId(obj.DataSource, parameterNames);
              knownDataFormats[ key ] = dataFormatId;
            }
            
            var containsError = false;

            var newSampleRowDto = new SampleRowDto(sampleCount);

            for (var i = 0; i < sampleCount; i++)
            {
              var sampleWord = parameterSampleGroup.ElementAt(i);
              var parameterCalcInfo = sampleWord.ParameterCalcInfo;

              var doubleSample = dataConverter.Convert(new BinaryRowDataInfo(
                ByteOrder.BigEndian,
                parameterCalcInfo.DataType,
                parameterCalcInfo.Offset,
                parameterCalcInfo.DataBitMask,
                parameterCalcInfo.BitShift,
                sampleWord,
                parameterCalcInfo.Conversion)
              );

              newSampleRowDto.Values[i] = doubleSample;

              // A sample counts as an error only when error definitions exist and its value, as
              // UInt32, differs from LastErrorValue. A value outside the UInt32 range counts as
              // differing.
              if (parameterCalcInfo.ErrorDefinitionInfos == null || !parameterCalcInfo.ErrorDefinitionInfos.Any() || Math.Round(doubleSample.Value) == parameterCalcInfo.LastErrorValue)
              {
                // Math.Round rounds halves to even: with LastErrorValue 5, values 4.6 and 5.4
                // round to 5 and are skipped, while 4.5 rounds to 4 and 5.5 rounds to 6, both
                // marking an error.
                continue;
              }

              // One error flags the whole group, yet the loop goes on so every value in the row is
              // still filled.
              containsError = true;
            }

            var result = new RowDataPacketDto(
              dataFormat: dataFormatId,
              timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.TimestampBaseEpoch, obj.TimeStamp),
              sampleRow: newSampleRowDto,
              dataSource: obj.DataSource,
              sessionKey: obj.SessionKey,
              parameterSampleGroup.Key,
              obj.DataBufferId,
              obj.MessageId,
              parameterNames,
              obj.OffloadData);

            if (!containsError)
            {
              list.Add((result, Array.Empty<ErrorPacketDto>()));
            }
            else
            {
              // The error parser receives all of obj.RowSampleWords, not just this group, together
              // with this group's converted row and the same adjusted timestamp as the data
              // packet.
              var errorPacketInfo = new ErrorPacketInfo(obj.RowSampleWords, newSampleRowDto, obj.SessionKey, obj.DataSource, timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.TimestampBaseEpoch, obj.TimeStamp));

              var errorPackets = errorPacketInfoParser.Parse((obj, errorPacketInfo));

              list.Add((result, errorPackets));
            }
          }
          catch (Exception e)
          {
            logger.Error($"exception processing row sample {e}");
          }
        }

        return list;
      }
    }
    catch (Exception e)
    {
      // Reached only for failures outside a group, such as during grouping, and the list then
      // holds the groups completed before the failure.
      logger.Error($"exception processing row sample {e}");
    }

    return list;
  }
}
