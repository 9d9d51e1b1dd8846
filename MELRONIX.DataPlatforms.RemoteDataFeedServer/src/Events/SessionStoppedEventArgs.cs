namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client closes a session.
/// </summary>
public sealed class SessionStoppedEventArgs : EventArgs
{
    public SessionStoppedEventArgs(string sessionKey, long telemetryMessagesSent)
    {
        SessionKey = sessionKey;
        TelemetryMessagesSent = telemetryMessagesSent;
    }

    /// <summary>The key of the session.</summary>
    public string SessionKey { get; }

    /// <summary>The number of telemetry messages the client sent in the session.</summary>
    public long TelemetryMessagesSent { get; }
}
