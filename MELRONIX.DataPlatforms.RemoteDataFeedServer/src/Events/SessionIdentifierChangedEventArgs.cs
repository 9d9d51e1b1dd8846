namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client updates the identifier of a session.
/// </summary>
public sealed class SessionIdentifierChangedEventArgs : EventArgs
{
    public SessionIdentifierChangedEventArgs(string sessionKey, string sessionIdentifier)
    {
        SessionKey = sessionKey;
        SessionIdentifier = sessionIdentifier;
    }

    /// <summary>The key of the session.</summary>
    public string SessionKey { get; }

    /// <summary>The new identifier.</summary>
    public string SessionIdentifier { get; }
}
