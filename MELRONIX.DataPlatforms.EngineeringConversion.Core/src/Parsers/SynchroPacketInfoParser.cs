/*
 * Decodes a validated synchro packet for a single parameter into one SynchroDataPacketDto carrying
 * a column of converted samples and a list of sample intervals. The data words start with a
 * multiplier word, followed by repeated records of valueSize value words and one interval word.
 * GetSynchroValues gathers the value words and GetIntervals the scaled interval words. Values go
 * through the bit masker, the parameter's conversion and the offset, and the data format id is
 * cached in a concurrent dictionary per data source and identifier. Exceptions are logged, not
 * rethrown.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters.Models;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal class SynchroPacketInfoParser : ISynchroPacketInfoParser
{
  private readonly IBinarySamplesExtractor binarySamplesExtractor;

  private readonly IDataFormatManagerServiceClient dataFormatManagerServiceClient;
  private readonly IDictionary<string, ulong> knownDataFormats;
  private readonly ILogger logger;
  private readonly ITimestampUtilities timestampUtilities;
  private readonly IValueConverterFactory valueConverterFactory;

  public SynchroPacketInfoParser(ILogger logger,
    IBinarySamplesExtractor binarySamplesExtractor,
    IValueConverterFactory valueConverterFactory,
    IDataFormatManagerServiceClient dataFormatManagerServiceClient,
    ITimestampUtilities timestampUtilities)
  {
    this.logger = logger;
    this.binarySamplesExtractor = binarySamplesExtractor;
    this.valueConverterFactory = valueConverterFactory;
    this.dataFormatManagerServiceClient = dataFormatManagerServiceClient;
    this.timestampUtilities = timestampUtilities;
    knownDataFormats = new System.Collections.Concurrent.ConcurrentDictionary<string, ulong>();
  }

  public IReadOnlyList<SynchroDataPacketDto> Parse(ValidatedSynchroPacketInfo obj)
  {
    var synchroDataPackets = new List<SynchroDataPacketDto>();
    try
    {
      using (obj)
      {
        var processingContext = obj.ProcessingContext;

        var packetInfo = obj.SynchroTelemetryPacketInfo;

        var parameterInfo = processingContext.ParameterCalcInfo;

        var intervals = GetIntervals(packetInfo.DataWords, parameterInfo.DataType.GetSampleSizeInWords());

        var values = GetSynchroValues(packetInfo.DataWords, parameterInfo.DataType.GetSampleSizeInWords());

        // count divides the whole word array, including the leading multiplier word, by the words
        // per record, where the record's extra word is counted as a Signed16Bit sample. The column
        // is sized by this count while the loop below fills samples.Count entries.
        var count = packetInfo.DataWords.Words.Length / (parameterInfo.DataType.GetSampleSizeInWords() + DataType.Signed16Bit.GetSampleSizeInWords());

        var samples = binarySamplesExtractor.Extract(values, parameterInfo.ByteOrder, parameterInfo.DataType, parameterInfo.DataType.GetSampleSizeInWords(), true);

        var bitMasker = new BitMasker(parameterInfo.DataBitMask, ByteOrder.BigEndian, parameterInfo.BitShift);

        var converter = valueConverterFactory.Create(parameterInfo.Conversion);

        var sampleColumnDto = new SampleColumnDto(count);

        for (var i = 0; i < samples.Count; i++)
        {
          var data = bitMasker.ConvertToDouble(parameterInfo.DataType, samples[i].Data, 0);

          // Each value is the conversion of the masked raw sample plus Offset, so if the converter
          // returns 50 and Offset is 2.5 the sample is 52.5. Every sample is marked Valid, and no
          // error check is made here.
          var value = converter.Convert(data) + parameterInfo.Offset;

          sampleColumnDto.Values[i] = new DoubleSample(value, DataStatus.Valid, false);
        }

        var parameterIdentifiers = new List<string>
        {
          parameterInfo.Identifier
        };

        // The cache key and the service call use MessageBlockInfo.DataSource, while the packet
        // itself carries obj.DataSource.
        var key = obj.MessageBlockInfo.DataSource + string.Concat(parameterIdentifiers);

        if (!knownDataFormats.TryGetValue(key, out var dataFormatId))
        {
          dataFormatId = dataFormatManagerServiceClient.GetParameterDataFormatId(obj.MessageBlockInfo.DataSource, parameterIdentifiers);

          knownDataFormats[ key ] = dataFormatId;
        }

        synchroDataPackets.Add(new SynchroDataPacketDto(
          dataFormat: dataFormatId,
          timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.MessageBlockInfo.AuxDataInfo.TimestampBaseEpoch, packetInfo.PacketBaseSequence),
          intervals: intervals,
          sampleColumn: sampleColumnDto,
          dataSource: obj.DataSource,
          sessionKey: obj.SessionKey,
          appName: parameterInfo.AppName,
          dataBufferId: packetInfo.DataBufferId,
          messageId: packetInfo.MessageId,
          parameterIdentifiers: parameterIdentifiers,
          offloadData: obj.OffloadData));

        return synchroDataPackets;
      }
    }
    catch (Exception e)
    {
      logger.Error($"Exception processing synchro data {e}");
      return synchroDataPackets;
    }
  }

  /// <summary>
  /// Reads the interval word that ends each record, starting at index valueSize + 1, and multiplies
  /// it by word 0. With valueSize 2 and words [3, a1, a2, 10, b1, b2, 20], the result is [30, 60].
  /// </summary>
  internal static List<uint> GetIntervals(DataWords words, byte valueSize)
  {
    var intervals = new List<uint>();

    var skip = words.Words[0].Value;

    var index = valueSize + 1;
    while (index < words.Words.Length)
    {
      var interval = words.Words[index].Value;
      intervals.Add(interval * (uint)skip);
      index += valueSize + 1;
    }

    return intervals;
  }

  /// <summary>
  /// Copies the value words of each record, starting at index 1 and stepping valueSize + 1 words.
  /// When valueSize equals the Signed16Bit size one word is copied per record, otherwise two. For
  /// the example words above, taking the two-word branch, the result is [a1, a2, b1, b2].
  /// </summary>
  internal static Word[] GetSynchroValues(DataWords words, byte valueSize)
  {
    var index = 1;
    var valuesIndex = 0;

    var values = new Word[words.Words.Length * valueSize / (valueSize + DataType.Signed16Bit.GetSampleSizeInWords())];

    while (index < words.Words.Length)
    {
      if (valueSize == DataType.Signed16Bit.GetSampleSizeInWords())
      {
        values[ valuesIndex++ ] = words.Words[ index ];
      }
      else
      {
        values[ valuesIndex++ ] = words.Words[ index ];
        values[ valuesIndex++ ] = words.Words[ index + 1 ];
      }

      index += valueSize + 1;
    }

    return values;
  }
}
