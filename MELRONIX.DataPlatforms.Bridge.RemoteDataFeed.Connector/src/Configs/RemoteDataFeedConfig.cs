namespace MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector.Configs;

/// <summary>
/// Represents the configuration settings for the RemoteDataFeed.
/// </summary>
public sealed class RemoteDataFeedConfig
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RemoteDataFeedConfig"/> class.
    /// </summary>
    /// <param name="remoteDataFeedPort">The port number for the data feed. Default is 9697.</param>
    public RemoteDataFeedConfig(int? remoteDataFeedPort = 9697)
    {
        // A null port can be passed explicitly; only an omitted argument gives 9697.
        RemoteDataFeedPort = remoteDataFeedPort;
    }

    /// <summary>
    /// The port number for the data feed.
    /// </summary>
    public int? RemoteDataFeedPort { get; }
}
