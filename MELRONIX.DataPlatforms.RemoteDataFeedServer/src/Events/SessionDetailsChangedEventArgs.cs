using MELRONIX.DataPlatforms.RemoteDataFeed;

namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client updates the details of a session.
/// </summary>
public sealed class SessionDetailsChangedEventArgs : EventArgs
{
    public SessionDetailsChangedEventArgs(string sessionKey, IReadOnlyList<SessionDetail> details)
    {
        SessionKey = sessionKey;
        Details = details;
    }

    /// <summary>The key of the session.</summary>
    public string SessionKey { get; }

    /// <summary>The details, as name and value pairs, in the order sent.</summary>
    public IReadOnlyList<SessionDetail> Details { get; }
}
