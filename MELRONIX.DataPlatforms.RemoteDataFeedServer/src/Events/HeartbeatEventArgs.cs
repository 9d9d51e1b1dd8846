namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised for each Heartbeat call.
/// </summary>
public sealed class HeartbeatEventArgs : EventArgs
{
    public HeartbeatEventArgs(string status)
    {
        Status = status;
    }

    /// <summary>The status the client reports.</summary>
    public string Status { get; }
}
