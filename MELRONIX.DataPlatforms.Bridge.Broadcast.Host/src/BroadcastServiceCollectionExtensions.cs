/*
 * Checks a broadcast configuration, then registers singleton factories that build the write-ahead
 * logs, offset store, control cache, downstream targets, router, sequencer, compactor, listener
 * server and broadcast service. Each factory runs on first resolution and pulls its dependencies
 * from the provider, so every consumer shares one instance of each component, including one list
 * of targets. Most components take an Abstractions ILogger through GetRequiredService, so
 * resolving them throws unless one is registered. Metrics are optional: GetService yields null
 * when none is registered.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Abstractions;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.BrokerWriter;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Forwarding;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Licensing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offloading;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offsets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Routing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using Microsoft.Extensions.DependencyInjection;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Host;

/// <summary>
/// Registers broadcast runtime dependencies in standard .NET dependency injection.
/// </summary>
internal static class BroadcastServiceCollectionExtensions
{
    /// <summary>
    /// Passed as the name argument of the broadcast service built at the end of
    /// AddBroadcastServices.
    /// </summary>
    private const string ServiceName = "BroadcastService";

    /// <summary>
    /// Adds broadcast services using the supplied runtime configuration.
    /// </summary>
    /// <param name="services">The service collection to update.</param>
    /// <param name="config">The runtime configuration.</param>
    /// <returns>The updated service collection.</returns>
    public static IServiceCollection AddBroadcastServices(this IServiceCollection services, BroadcastConfig config)
    {
        ArgumentNullException.ThrowIfNull(services);
        ArgumentNullException.ThrowIfNull(config);

        // Validation runs before any registration, so an invalid config leaves the collection
        // unchanged. All errors are joined into one message: errors "a" and "b" give "Invalid
        // broadcast configuration: a; b".
        var validationErrors = BroadcastConfigValidator.Validate(config);
        if (validationErrors.Count > 0)
        {
            throw new ArgumentException("Invalid broadcast configuration: " + string.Join("; ", validationErrors), nameof(config));
        }

        // The factories below capture this same config instance by closure rather than resolving
        // it.
        services.AddSingleton(config);
        services.AddSingleton<IWriteAheadLog>(serviceProvider => new SegmentedWriteAheadLog(
            config.Wal.Directory,
            config.Wal.FsyncOnFlush,
            config.Wal.SegmentRollBytes,
            serviceProvider.GetRequiredService<ILogger>()));
        // The control log is a second SegmentedWriteAheadLog with the same fsync and roll
        // settings, kept in a "control" subdirectory. For a Directory of "/data/wal" it writes
        // under "/data/wal/control". It is not registered on its own, so only the
        // ControlWriteAheadLog wrapper holds it.
        services.AddSingleton<IControlWriteAheadLog>(serviceProvider => new ControlWriteAheadLog(
            new SegmentedWriteAheadLog(
                Path.Combine(config.Wal.Directory, "control"),
                config.Wal.FsyncOnFlush,
                config.Wal.SegmentRollBytes,
                serviceProvider.GetRequiredService<ILogger>())));
        // Offsets are written to offsets.json beside the WAL segments, and the flush interval is
        // given in milliseconds, so 500 becomes a half-second TimeSpan.
        services.AddSingleton<IOffsetStore>(serviceProvider => new FileOffsetStore(
            Path.Combine(config.Wal.Directory, "offsets.json"),
            serviceProvider.GetRequiredService<ILogger>(),
            TimeSpan.FromMilliseconds(config.Wal.OffsetFlushIntervalMs)));
        // Built by the container, which resolves ControlCache's constructor arguments itself.
        services.AddSingleton<IControlCache, ControlCache>();
        // GetService, not GetRequiredService, so the observer receives null when no metrics are
        // registered.
        services.AddSingleton<IOffloadObserver>(serviceProvider => new OffloadObserver(
            serviceProvider.GetRequiredService<ILogger>(),
            serviceProvider.GetService<IBroadcastMetrics>()));
        services.AddSingleton<IControlCacheRehydrator>(serviceProvider => new ControlCacheRehydrator(
            serviceProvider.GetRequiredService<IControlWriteAheadLog>(),
            serviceProvider.GetRequiredService<IControlCache>(),
            serviceProvider.GetRequiredService<ILogger>(),
            serviceProvider.GetService<IBroadcastMetrics>()));
        services.AddSingleton<ILicenceCoordinator>(serviceProvider => new LicenceCoordinator(
            serviceProvider.GetRequiredService<ILogger>()));
        // Builds the target list once, in the order of config.Targets.All, and the router,
        // compactor and service then share these same target objects. An empty Targets list yields
        // an empty list. Unlike the other components, targets never get null metrics, since they
        // fall back to NullBroadcastMetrics.
        services.AddSingleton<IReadOnlyList<IDownstreamTarget>>(serviceProvider =>
        {
            var wal = serviceProvider.GetRequiredService<IWriteAheadLog>();
            var offsetStore = serviceProvider.GetRequiredService<IOffsetStore>();
            var controlCache = serviceProvider.GetRequiredService<IControlCache>();
            var licenceCoordinator = serviceProvider.GetRequiredService<ILicenceCoordinator>();
            var logger = serviceProvider.GetRequiredService<ILogger>();
            var metrics = serviceProvider.GetService<IBroadcastMetrics>() ?? NullBroadcastMetrics.Instance;
            return config.Targets.All
                .Select(targetConfig => CreateTarget(targetConfig, wal, offsetStore, controlCache, licenceCoordinator, logger, metrics))
                .ToList();
        });
        // Resolving the router builds every target, so the first request for the router or
        // sequencer also creates the broker and bridge clients.
        services.AddSingleton<IMessageRouter>(serviceProvider => new BroadcastRouter(
            serviceProvider.GetRequiredService<IReadOnlyList<IDownstreamTarget>>()));
        // The sequencer takes both the data and the control WAL, plus the cache and router, so
        // resolving it pulls in most of the graph.
        services.AddSingleton<ISequencer>(serviceProvider => new Sequencer(
            serviceProvider.GetRequiredService<IWriteAheadLog>(),
            serviceProvider.GetRequiredService<IControlCache>(),
            serviceProvider.GetRequiredService<IMessageRouter>(),
            serviceProvider.GetRequiredService<IControlWriteAheadLog>(),
            serviceProvider.GetService<IBroadcastMetrics>()));
        services.AddSingleton<IWalCompactor>(serviceProvider =>
        {
            // With compaction disabled, a no-op compactor is returned and none of the compactor's
            // dependencies are resolved here.
            if (!config.Wal.CompactionEnabled)
            {
                return new NullWalCompactor();
            }

            // The interval is converted from milliseconds, and the real TaskDelayProvider is
            // passed.
            return new WalCompactor(
                serviceProvider.GetRequiredService<IWriteAheadLog>(),
                serviceProvider.GetRequiredService<ISequencer>(),
                serviceProvider.GetRequiredService<IReadOnlyList<IDownstreamTarget>>(),
                serviceProvider.GetRequiredService<IControlCache>(),
                TimeSpan.FromMilliseconds(config.Wal.CompactionIntervalMs),
                new TaskDelayProvider(),
                serviceProvider.GetRequiredService<ILogger>(),
                serviceProvider.GetService<IBroadcastMetrics>(),
                serviceProvider.GetRequiredService<IControlWriteAheadLog>());
        });
        services.AddSingleton<IBroadcastListenerServer>(serviceProvider => new BroadcastListenerServer(
            serviceProvider.GetRequiredService<ISequencer>(),
            serviceProvider.GetRequiredService<ILicenceCoordinator>(),
            serviceProvider.GetRequiredService<IControlCache>(),
            serviceProvider.GetRequiredService<IOffloadObserver>(),
            serviceProvider.GetRequiredService<ILogger>()));
        // Resolving the service builds the whole graph, since it depends on the listener server,
        // targets, both WALs, the compactor and the rehydrator. FeedPort comes straight from the
        // config.
        services.AddSingleton<IBroadcastService>(serviceProvider => new Component.BroadcastService(
            ServiceName,
            serviceProvider.GetRequiredService<ILogger>(),
            serviceProvider.GetRequiredService<IBroadcastListenerServer>(),
            serviceProvider.GetRequiredService<IReadOnlyList<IDownstreamTarget>>(),
            serviceProvider.GetRequiredService<IWriteAheadLog>(),
            serviceProvider.GetRequiredService<IWalCompactor>(),
            serviceProvider.GetRequiredService<IControlCacheRehydrator>(),
            config.FeedPort,
            serviceProvider.GetRequiredService<IControlWriteAheadLog>()));
        // Returns the same collection so calls can be chained.
        return services;
    }

    /// <summary>
    /// Chooses a target type from the runtime type of the config entry. Broker targets get no
    /// control cache or licence coordinator, while bridge targets get both. An unknown config
    /// subtype throws ArgumentException when the target list is first resolved, not when
    /// AddBroadcastServices runs.
    /// </summary>
    private static IDownstreamTarget CreateTarget(
        DownstreamTargetConfig targetConfig,
        IWriteAheadLog wal,
        IOffsetStore offsetStore,
        IControlCache controlCache,
        ILicenceCoordinator licenceCoordinator,
        ILogger logger,
        IBroadcastMetrics metrics)
    {
        return targetConfig switch
        {
            BrokerDownstreamTargetConfig brokerConfig => CreateBrokerTarget(brokerConfig, wal, offsetStore, logger, metrics),
            BridgeDownstreamTargetConfig bridgeConfig => CreateBridgeTarget(bridgeConfig, wal, offsetStore, controlCache, licenceCoordinator, logger, metrics),
            _ => throw new ArgumentException($"Unsupported target configuration type '{targetConfig.GetType().Name}'.", nameof(targetConfig))
        };
    }

    /// <summary>
    /// Each broker target gets its own SupportLibBrokerClient for its URL, domain and stream. The
    /// WAL, offset store, logger and metrics are the shared instances, and the retry delays are
    /// passed through in milliseconds.
    /// </summary>
    private static BrokerTarget CreateBrokerTarget(
        BrokerDownstreamTargetConfig targetConfig,
        IWriteAheadLog wal,
        IOffsetStore offsetStore,
        ILogger logger,
        IBroadcastMetrics metrics)
    {
        var options = new BrokerTargetOptions
        {
            Name = targetConfig.EffectiveName,
            Client = new SupportLibBrokerClient(targetConfig.BrokerUrl, targetConfig.Domain, targetConfig.Stream, logger),
            Wal = wal,
            OffsetStore = offsetStore,
            Logger = logger,
            Metrics = metrics,
            QueueCapacity = targetConfig.QueueCapacity,
            OffloadProcessing = targetConfig.OffloadProcessing,
            RetryPolicy = new RetryPolicy(targetConfig.Retry.InitialDelayMs, targetConfig.Retry.MaxDelayMs, targetConfig.Retry.JitterMs)
        };

        return new BrokerTarget(options);
    }

    /// <summary>
    /// The client address comes from ToAddress on the target config. Besides the shared WAL and
    /// offset store, each bridge target receives the shared control cache and licence coordinator.
    /// </summary>
    private static BridgeTarget CreateBridgeTarget(
        BridgeDownstreamTargetConfig targetConfig,
        IWriteAheadLog wal,
        IOffsetStore offsetStore,
        IControlCache controlCache,
        ILicenceCoordinator licenceCoordinator,
        ILogger logger,
        IBroadcastMetrics metrics)
    {
        var options = new BridgeTargetOptions
        {
            Name = targetConfig.EffectiveName,
            Client = new RemoteDataFeedForwardingClient(targetConfig.ToAddress()),
            Wal = wal,
            OffsetStore = offsetStore,
            ControlCache = controlCache,
            LicenceCoordinator = licenceCoordinator,
            Logger = logger,
            Metrics = metrics,
            QueueCapacity = targetConfig.QueueCapacity,
            OffloadProcessing = targetConfig.OffloadProcessing,
            RetryPolicy = new RetryPolicy(targetConfig.Retry.InitialDelayMs, targetConfig.Retry.MaxDelayMs, targetConfig.Retry.JitterMs)
        };

        return new BridgeTarget(options);
    }
}
