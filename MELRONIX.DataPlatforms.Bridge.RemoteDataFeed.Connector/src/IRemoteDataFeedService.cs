#pragma warning disable CS1591

namespace MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;

/// <summary>
/// Controls the lifecycle of the Remote DataFeed server.
/// </summary>
public interface IRemoteDataFeedService
{
    /// <summary>
    /// The port is passed to the server as given; calling again while running ignores both
    /// arguments.
    /// </summary>
    void Start(int portNumber, IRemoteDatafeedServerListener listener);
    /// <summary>
    /// Allowed when not started, and may be followed by another Start.
    /// </summary>
    void Stop();
}
