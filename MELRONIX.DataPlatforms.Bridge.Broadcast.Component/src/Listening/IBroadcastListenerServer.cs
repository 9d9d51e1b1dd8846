namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;

/// <summary>
/// Takes the source's RemoteDataFeed on a port.
/// </summary>
public interface IBroadcastListenerServer
{
    void Start(int port);

    void Stop();
}
