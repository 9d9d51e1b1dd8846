/*
 * Cuts a validated row telemetry packet into one word slice per parameter and pairs each slice
 * with the sample buffer byte order for the session, controller and address range. It then hands
 * the bundle to the row sample words parser and returns that parser's result. Any exception is
 * logged and turned into an empty result, so callers never see it.
 */
#region

using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;
#endregion

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class RowPacketInfoParser : IRowPacketInfoParser
{
  private readonly IArrayFunctions<Word> arrayFunctions;

  private readonly IRowSampleBufferByteOrderLoader bufferByteOrderLoader;

  private readonly ILogger logger;

  private readonly IRowSampleWordsInfoParser sampleWordsInfoParser;

  public RowPacketInfoParser(ILogger logger, IRowSampleWordsInfoParser sampleWordsInfoParser, IRowSampleBufferByteOrderLoader bufferByteOrderLoader,
    IArrayFunctions<Word> arrayFunctions)
  {
    this.logger = logger;
    this.bufferByteOrderLoader = bufferByteOrderLoader;
    this.sampleWordsInfoParser = sampleWordsInfoParser;
    this.arrayFunctions = arrayFunctions;
  }

  public IReadOnlyList<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)> Parse(ValidatedRowPacketInfo obj)
  {
    try
    {
      // obj is disposed at the end of this block only after the downstream parse has returned, and
      // also when that parse throws.
      using (obj)
      {
        var packetInfo = obj.RowTelemetryPacketInfo;

        var parameters = obj.ProcessingContext.ParameterCalcInfos;

        var controllerId = packetInfo.RowHeaderInfo.ControllerIdAndRegionSizeInfo.ControllerId;

        var addressInfo = packetInfo.AddressInfo;

        var firstParameter = parameters[0];

        var startDataOffSet = firstParameter.Address - packetInfo.AddressInfo.StartAddress;

        var firstChannelAddress = firstParameter.Address;

        // The two offset terms cancel, so dataIndex is just Address minus the packet's
        // StartAddress, and halving it gives the word index. With StartAddress 256 and Address
        // 264, dataIndex is 8 and the slice starts at word 4, spanning the data type's sample size
        // in words.
        var extractionInfos = parameters.Select(parameterInfo => new
        {
          parameterInfo,
          dataIndex = parameterInfo.Address - firstChannelAddress + startDataOffSet
        }).Select(i => new RowSampleWordsExtractionInfo(i.parameterInfo, i.dataIndex / 2, i.parameterInfo.DataType.GetSampleSizeInWords())).ToList();

        if (extractionInfos.Count == 0)
        {
          return Array.Empty<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)>();
        }

        var rowSampleWordsList = new RowSampleWords[extractionInfos.Count];

        for (var i = 0; i < rowSampleWordsList.Length; i++)
        {
          var extractionInfo = extractionInfos[i];

          // The byte order lookup uses the same session, controller and address range for every
          // parameter of the packet.
          rowSampleWordsList[i] = new RowSampleWords(
            arrayFunctions.SkipTake(
              packetInfo.DataWords.Words,
              (int)extractionInfo.ExtractionIndex,
              (int)extractionInfo.ExtractionLength),
            bufferByteOrderLoader.GetSampleBufferByteOrder(obj.SessionKey, controllerId, addressInfo.StartAddress, addressInfo.EndAddress),
            extractionInfo.ParameterCalcInfo);
        }

        var rowSampleWordsInfo = new RowSampleWordsInfo(
          rowSampleWordsList,
          packetInfo.PacketBaseSequence,
          packetInfo.DataSource,
          packetInfo.SessionKey,
          packetInfo.AuxDataInfo.TimestampBaseEpoch,
          packetInfo.DataBufferId,
          packetInfo.MessageId,
          obj.OffloadData
        );

        return sampleWordsInfoParser.Parse(rowSampleWordsInfo);
      }
    }
    catch (Exception e)
    {
      logger.Error($"Exception processing row data {e}");
      return Array.Empty<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)>();
    }
  }
}
