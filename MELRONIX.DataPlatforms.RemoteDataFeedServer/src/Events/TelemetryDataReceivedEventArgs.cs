using MELRONIX.DataPlatforms.RemoteDataFeed;

namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised for each telemetry message a client publishes, singly or through the client stream.
/// </summary>
public sealed class TelemetryDataReceivedEventArgs : EventArgs
{
    public TelemetryDataReceivedEventArgs(string sessionKey, RecordDataBufferHolder dataBufferHolder, long sentTimeTickCountMs, ulong coverageCursorNs)
    {
        SessionKey = sessionKey;
        DataBufferHolder = dataBufferHolder;
        SentTimeTickCountMs = sentTimeTickCountMs;
        CoverageCursorNs = coverageCursorNs;
    }

    /// <summary>The key of the session.</summary>
    public string SessionKey { get; }

    /// <summary>The telemetry data and its layout.</summary>
    public RecordDataBufferHolder DataBufferHolder { get; }

    /// <summary>The client's tick count, in milliseconds, when it sent the message.</summary>
    public long SentTimeTickCountMs { get; }

    /// <summary>The coverage cursor, in nanoseconds.</summary>
    public ulong CoverageCursorNs { get; }
}
