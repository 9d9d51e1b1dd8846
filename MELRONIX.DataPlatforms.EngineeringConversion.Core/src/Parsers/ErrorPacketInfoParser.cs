/*
 * Detects edge changes in error bit fields and emits one ErrorPacketDto for each bit that turns on
 * or off. Parse walks the samples of an ErrorPacketInfo together with the matching values in its
 * SampleRowDto, skipping values that are in error, not valid, or have no error definitions. Each
 * value is compared with the LastErrorValue held on the parameter's calc info, which persists
 * between calls. CheckErrorStatus tests one definition's bit, and HandleErrorPacket builds the
 * record. Once a sample is handled, its value becomes the new LastErrorValue, so a bit reports
 * again only after it changes.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class ErrorPacketInfoParser : IErrorPacketInfoParser
{
    private readonly ILogger logger;
    private readonly ITimestampUtilities timestampUtilities;

    public ErrorPacketInfoParser(ILogger logger, ITimestampUtilities timestampUtilities)
    {
        this.logger = logger;
        this.timestampUtilities = timestampUtilities;
    }
        
    public IReadOnlyList<ErrorPacketDto> Parse((RowSampleWordsInfo, ErrorPacketInfo) obj)
    {
        var result = new List<ErrorPacketDto>();
        try
        {
            using var container = obj.Item2;
            // Samples[i] and SampleRowDto.Values[i] are read with the same index, pairing each
            // sample with its value.
            for (var i = 0; i < obj.Item2.Samples.Count; i++)
            {
                var s = obj.Item2.Samples[i];
                var dto = obj.Item2.SampleRowDto;
                if (dto.Values[i].InErrorState || 
                    (dto.Values[i].DataStatus != DataStatus.Valid) ||
                 !s.ParameterCalcInfo.ErrorDefinitionInfos.Any())
                {
                    continue;
                }

                // The value is cast to uint so it can be tested bit by bit against each
                // definition's mask.
                var value = (uint)dto.Values[i].Value;
                // An unchanged value cannot flip any bit, so no definition is checked and
                // LastErrorValue is left as it is.
                if (s.ParameterCalcInfo.LastErrorValue == value)
                {
                    continue;
                }

                // Each definition contributes at most one record; definitions whose bit did not
                // change return null, and OfType drops them.
                result.AddRange(s.ParameterCalcInfo.ErrorDefinitionInfos.Select(edi => CheckErrorStatus(value, edi, s, obj.Item2, obj.Item1)).OfType<ErrorPacketDto>());

                foreach (var e in result)
                {
                    var status = e.Status == ErrorStatus.Set ? "SET" : "CLR";
                    var ts = timestampUtilities.GetDateTimeOffsetFromTimeSinceEpoch(e.TimeSinceEpoch);
                    logger.Debug($"Error: {status}: {e.Type} -  {ts:T}.{ts.Millisecond:D3} - {e.AppName} - {e.Name} - {e.Description}  ");
                }
                // Updating after the records are built makes the next packet compare against this
                // value, not an older one.
                s.ParameterCalcInfo.LastErrorValue = value;
            }
            return result;
        }
        catch (Exception e)
        {
            // Records added before the exception are still returned, but LastErrorValue is not
            // updated for the sample that failed.
            logger.Error($"error happened when processing error info {e}");
            return result;
        }
    }

    private static ErrorPacketDto CheckErrorStatus(uint value, Contracts.Specification.Entities.ErrorDefinitionsInfo errorDefinitionsInfo, RowSampleWords rowSampleWord, ErrorPacketInfo obj, RowSampleWordsInfo rowSampleWordsInfo)
    {
        var mask     = 1u << errorDefinitionsInfo.BitPosition;
        var oldValue = rowSampleWord.ParameterCalcInfo.LastErrorValue;
        // With old value 0b0101 and new value 0b0110, bit 0 gives Cleared, bit 1 gives Set and bit
        // 2, which stayed set, gives null.
        return ((mask & value) != 0 && (mask & oldValue) == 0) 
            ? HandleErrorPacket(errorDefinitionsInfo, rowSampleWord, obj, ErrorStatus.Set, rowSampleWordsInfo) 
            : ((mask & value) == 0 && (mask & oldValue) != 0) 
                ? HandleErrorPacket(errorDefinitionsInfo, rowSampleWord, obj, ErrorStatus.Cleared, rowSampleWordsInfo) 
                : null;
    }
        
    private static ErrorPacketDto HandleErrorPacket(Contracts.Specification.Entities.ErrorDefinitionsInfo errorDefinitionsInfo,
        RowSampleWords rowSampleWord, ErrorPacketInfo obj, ErrorStatus status, RowSampleWordsInfo rowSampleWordsInfo) => new(
            errorDefinitionsInfo.Identifier,
            errorDefinitionsInfo.Name,
            errorDefinitionsInfo.GroupName,
            errorDefinitionsInfo.Description,
            errorDefinitionsInfo.CurrentParameter == rowSampleWord.ParameterCalcInfo.Identifier ? ErrorType.Current : ErrorType.Logged,
            status,
            obj.TimeStamp,
            obj.DataSource,
            obj.SessionKey,
            errorDefinitionsInfo.AppName,
            rowSampleWordsInfo.DataBufferId,
            rowSampleWordsInfo.MessageId,
            rowSampleWordsInfo.OffloadData);
}
