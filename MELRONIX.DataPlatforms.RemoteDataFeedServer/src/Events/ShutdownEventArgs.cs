namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client asks for a shutdown.
/// </summary>
public sealed class ShutdownEventArgs : EventArgs
{
    public ShutdownEventArgs(string reason)
    {
        Reason = reason;
    }

    /// <summary>The reason the client gives.</summary>
    public string Reason { get; }
}
