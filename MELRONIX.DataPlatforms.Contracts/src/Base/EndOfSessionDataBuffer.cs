using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Base;

/// <summary>
///     Represents the last DataBuffer for a TelemetryDataService offload or live stream
///     session.
/// </summary>
public class EndOfSessionDataBuffer : DataBuffer, ISessionLifeCycleMessage, ISessionBoundData
{
    /// <summary>
    /// Marks the final buffer of a session by setting RecordDataType to EndOfSession, which is a
    /// negative value and cannot collide with real record types.
    /// </summary>
    public EndOfSessionDataBuffer(string dataSource, string sessionKey)
    {
        RecordDataType = RecordDataType.EndOfSession;
        SessionKey = sessionKey;
        DataSource = dataSource;
    }
}
