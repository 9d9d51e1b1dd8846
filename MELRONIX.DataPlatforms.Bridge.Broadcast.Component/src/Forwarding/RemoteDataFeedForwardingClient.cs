namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Forwarding;

/// <summary>
/// The RemoteDataFeed client a bridge target sends its records through, to the bridge's address.
/// </summary>
public sealed class RemoteDataFeedForwardingClient
{
    public RemoteDataFeedForwardingClient(string address)
    {
        Address = address;
    }

    public string Address { get; }
}
