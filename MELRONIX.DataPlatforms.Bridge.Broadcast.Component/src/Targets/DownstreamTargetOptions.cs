using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.BrokerWriter;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Forwarding;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Licensing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offsets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

public abstract class DownstreamTargetOptions
{
    public required string Name { get; init; }

    public required IWriteAheadLog Wal { get; init; }

    public required IOffsetStore OffsetStore { get; init; }

    public required ILogger Logger { get; init; }

    public required IBroadcastMetrics Metrics { get; init; }

    /// <summary>
    /// Passed to the bounded channel, which needs at least 1; left unset it is 0 and the target
    /// constructor throws.
    /// </summary>
    public int QueueCapacity { get; init; }

    /// <summary>
    /// Defaults to false, which drops offload records.
    /// </summary>
    public bool OffloadProcessing { get; init; }

    public required RetryPolicy RetryPolicy { get; init; }
}

public sealed class BridgeTargetOptions : DownstreamTargetOptions
{
    public required RemoteDataFeedForwardingClient Client { get; init; }

    public required IControlCache ControlCache { get; init; }

    public required ILicenceCoordinator LicenceCoordinator { get; init; }
}

public sealed class BrokerTargetOptions : DownstreamTargetOptions
{
    public required SupportLibBrokerClient Client { get; init; }
}
