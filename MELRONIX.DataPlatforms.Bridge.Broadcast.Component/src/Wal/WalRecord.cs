namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

/// <summary>
/// The RemoteDataFeed call a record came in as; control calls set up or change a session's state.
/// </summary>
public enum FeedMessageType : byte
{
    Initialise = 1,
    InitialiseLicence = 2,
    InitialiseSession = 3,
    CloseSession = 4,
    PublishTelemetryMessage = 5,
    PublishTelemetryMessages = 6,
    UpdateSessionIdentifier = 7,
    UpdateSessionDetails = 8,
    AssociateSessions = 9,
}

/// <summary>
/// One message of the feed as the log keeps it: its global sequence number (GSN), the call it came
/// in as, its session, whether its session was in the offload phase, and the request's protobuf
/// bytes.
/// </summary>
public sealed record WalRecord(long Gsn, FeedMessageType Type, string SessionKey, bool Offload, byte[] Payload)
{
    public bool IsControl => Type is not (FeedMessageType.PublishTelemetryMessage or FeedMessageType.PublishTelemetryMessages);
}
