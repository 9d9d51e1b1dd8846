/*
 * Emits a LapPacketDto for each new lap marker and drops repeats. The parser remembers the lap
 * number, session key, lap time and trigger source of the last lap it emitted, and ignores a
 * packet that matches all four. A lap time of zero yields nothing. The timestamp is the lap time
 * adjusted from the message block's base epoch to Unix nanoseconds.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class LapPacketInfoParser : ILapPacketInfoParser
{
    private readonly ILogger             logger;
    private readonly ITimestampUtilities timestampUtilities;

    /// <summary>
    /// These fields hold the last emitted lap for the lifetime of the instance, so duplicates are
    /// only recognised among calls on the same parser.
    /// </summary>
    private ulong previousLapTime;
    private ushort previousAddedLapNumber;
    private LapTriggerSourceType previousLapTriggerSourceType = LapTriggerSourceType.Default;
    private string? previousSessionKey = "";

    public LapPacketInfoParser(ILogger logger, ITimestampUtilities timestampUtilities)
    {
        this.logger             = logger;
        this.timestampUtilities = timestampUtilities;
    }
        
    public IReadOnlyList<LapPacketDto> Parse(ValidatedLapPacketInfo obj)
    {
        var result = new List<LapPacketDto>();
        try
        {
            using var container = obj;
            var lapPacketInfo = obj.LapPacketInfo;
            var lapNumber = lapPacketInfo.LapInfo.LastLapNumber;
            var time      = lapPacketInfo.LapInfo.TimestampLastLap;
            var triggerSourceType = lapPacketInfo.LapInfo.LapTriggerSourceType;
            // A zero lap time is rejected before the duplicate check, so the zero starting value
            // of previousLapTime can never match a lap that gets through.
            if (time == 0)
            {
                return Array.Empty<LapPacketDto>();
            }
            //Check if it is a duplicate lap after back track
            if (lapNumber == previousAddedLapNumber && obj.SessionKey == previousSessionKey && time == previousLapTime && triggerSourceType == previousLapTriggerSourceType)
            {
                return Array.Empty<LapPacketDto>();
            }
                
            logger.Info($"New lap received {lapPacketInfo.LapInfo.TimestampLastLap}");

            // The state is updated before the DTO is built, so if building it throws, the lap
            // still counts as seen and an identical repeat is dropped.
            previousAddedLapNumber = lapNumber;
            previousSessionKey     = obj.SessionKey;
            previousLapTime        = time;
            previousLapTriggerSourceType = triggerSourceType;
            result.Add(new LapPacketDto(
                lapNumber, 
                timestampUtilities.AdjustLocalTimestampToUnixEpochNs(obj.MessageBlockInfo.AuxDataInfo.TimestampBaseEpoch, time), 
                (byte)triggerSourceType, 
                obj.DataSource, 
                obj.SessionKey,
                obj.DataBufferId,
                obj.MessageId,
                obj.OffloadData));
            return result;
        }
        catch (Exception e)
        {
            logger.Error($"exception happened during process the lap info {e}");
            return result;
        }
    }
}
