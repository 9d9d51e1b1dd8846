namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client initialises a session.
/// </summary>
public sealed class SessionStartedEventArgs : EventArgs
{
    public SessionStartedEventArgs(string sessionKey, string sessionType, string dataSource)
    {
        SessionKey = sessionKey;
        SessionType = sessionType;
        DataSource = dataSource;
    }

    /// <summary>The key of the session.</summary>
    public string SessionKey { get; }

    /// <summary>The type of the session.</summary>
    public string SessionType { get; }

    /// <summary>The data source of the session.</summary>
    public string DataSource { get; }
}
