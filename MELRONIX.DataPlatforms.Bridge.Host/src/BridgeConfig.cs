using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector.Configs;
using MELRONIX.DataPlatforms.MetricCollector.Contracts;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;

namespace MELRONIX.DataPlatforms.Bridge.Host;

/// <summary>
/// The bridge service's settings, bound from Configs/AppConfig.json (or CONFIG_FILE_PATH). Relative folders
/// resolve against the working directory.
/// </summary>
internal sealed class BridgeConfig
{
    /// <summary>The port of the RemoteDataFeed (gRPC) service.</summary>
    public RemoteDataFeedConfig RemoteDataFeed { get; set; } = new();

    /// <summary>Folders searched for the sessions' {id:X8}.cfg files.</summary>
    public List<string> CfgDirectoryPaths { get; set; } = [];

    /// <summary>Folders searched for the PGV files.</summary>
    public List<string> PgvDirectoryPaths { get; set; } = [];

    /// <summary>Folders the RDA validator searches for .pul files.</summary>
    public List<string> PulFileSearchPaths { get; set; } = [];

    /// <summary>How long a program version waits for its checksum before the default one is used.</summary>
    public long DefaultChecksumWaitInSeconds { get; set; } = 10;

    public BatchDecodingLevel BatchDecodingLevel { get; set; } = BatchDecodingLevel.High;

    public StreamApiConfig StreamApi { get; set; } = new();

    /// <summary>The port of the Prometheus metrics endpoint (/metrics).</summary>
    public int MetricsPort { get; set; } = 9186;

    /// <summary>The metric collector; none when not given.</summary>
    public MetricCollectorConfig? MetricCollector { get; set; }
}

/// <summary>
/// Where and how the packets are written: the Stream API client stand-in keeps them under OutputFolder.
/// </summary>
internal sealed class StreamApiConfig
{
    public string OutputFolder { get; set; } = "data/packets";

    /// <summary>The bridge's own data source name, a label of its discard counts.</summary>
    public string DataSource { get; set; } = "bridge";

    /// <summary>Without an AppNameToStream mapping, an application's data goes to a stream named after it when set, else to the main stream.</summary>
    public bool AutoStreams { get; set; }

    public Dictionary<string, string> AppNameToStream { get; set; } = [];

    public bool UseStringIdentifier { get; set; } = true;

    public int NumberOfBuffers { get; set; } = 1;

    /// <summary>The offset from UTC written in the new-session packets.</summary>
    public TimeSpan UtcOffset { get; set; }
}

internal sealed class MetricCollectorConfig
{
    /// <summary>The collector's address, given by the MetricCollector section.</summary>
    public string Host { get; set; } = "";

    public int Port { get; set; }

    public CommunicationType CommunicationType { get; set; } = CommunicationType.Nats;
}
