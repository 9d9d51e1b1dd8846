using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Base;

/// <summary>
///     Represents the first DataBuffer for a TelemetryDataService offload or live stream
///     session.
/// </summary>
public class StartOfSessionDataBuffer : DataBuffer, ISessionLifeCycleMessage, ISessionBoundData
{
    /// <summary>
    /// The session base time becomes the TimestampEpoch of the first buffer, giving later buffers
    /// in the session a reference time.
    /// </summary>
    public StartOfSessionDataBuffer(string dataSource, string sessionKey, DateTimeOffset sessionBaseTimeLocal)
    {
        RecordDataType = RecordDataType.StartOfSession;
        SessionKey = sessionKey;
        DataSource = dataSource;
        TimestampEpoch = sessionBaseTimeLocal;
    }
}
