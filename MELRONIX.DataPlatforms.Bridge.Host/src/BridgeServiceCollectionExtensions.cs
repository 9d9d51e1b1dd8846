using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Factories;
using MELRONIX.DataPlatforms.EngineeringConversion.PrometheusMetrics;
using MELRONIX.DataPlatforms.Licence.Core;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Factories;
using MELRONIX.DataPlatforms.Licence.Core.Repositories;
using MELRONIX.DataPlatforms.MessageValidator.Component;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.PrometheusMetrics;
using MELRONIX.DataPlatforms.MetricCollector.Client;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.PrometheusMetrics;
using MELRONIX.DataPlatforms.ServiceConnectors.Core;
using MELRONIX.DataPlatforms.Specifications.Core;
using MELRONIX.Streaming.Abstraction;
using Microsoft.Extensions.DependencyInjection;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

namespace MELRONIX.DataPlatforms.Bridge.Host;

/// <summary>
/// Registers the bridge service's parts: the RemoteDataFeed service with its listener, the specifications
/// service, the validator with its RDA loader, the conversion, the Stream API writing and the metric updaters.
/// </summary>
internal static class BridgeServiceCollectionExtensions
{
    /// <summary>
    /// The RDA settings come from the licence library's own RDA validator.
    /// </summary>
    public static IServiceCollection AddBridgeServices(this IServiceCollection services, BridgeConfig config) =>
        services.AddBridgeServices(config, new RdaValidatorFactory());

    /// <summary>
    /// Every registration here is a singleton, and the factory lambdas run on first resolution, not
    /// during this call. They read config when they run, so they see its values at that time.
    /// rdaValidatorFactory is handed only to the RDA settings loader built for the validator
    /// component.
    /// </summary>
    public static IServiceCollection AddBridgeServices(this IServiceCollection services, BridgeConfig config, IRdaValidatorFactory rdaValidatorFactory)
    {
        services.AddSingleton(config);
        services.AddSingleton<IQuadDecoderMetricsUpdater, QuadDecoderMetricUpdater>();
        services.AddSingleton<IMessageValidatorMetricUpdater, MessageValidatorMetricUpdater>();
        services.AddSingleton<IEngineeringConversionMetricUpdater, EngineeringConversionMetricUpdater>();
        // One essentials service is shared. The validated-block handler and the validator
        // component below both resolve this same instance.
        services.AddSingleton<ISessionBasedEssentialsService>(serviceProvider => new SessionBasedInMemoryEssentialsService(
            new EssentialServiceFactory(serviceProvider.GetRequiredService<ILogger>(), config.CfgDirectoryPaths, config.PgvDirectoryPaths)));
        services.AddSingleton<ICancellationTokenProvider, CancellationTokenProvider>();
        services.AddSingleton<IServicesRepository, ServiceRepository>();
        services.AddSingleton<IServicesHost>(serviceProvider => new ServiceHost(
            serviceProvider.GetRequiredService<ILogger>(),
            serviceProvider.GetRequiredService<ICancellationTokenProvider>(),
            serviceProvider.GetRequiredService<IServicesRepository>()));
        // The collector registers its publisher with the services host, which the hosted service then starts.
        services.AddSingleton<IMetricCollector>(serviceProvider => (config.MetricCollector is { } collector
            ? new MetricCollectorProvider(
                serviceProvider.GetRequiredService<ILogger>(),
                serviceProvider.GetRequiredService<IServicesHost>(),
                serviceProvider.GetRequiredService<IServicesRepository>(),
                serviceProvider.GetRequiredService<ICancellationTokenProvider>(),
                collector.Host,
                collector.Port,
                collector.CommunicationType).Provide()
            : null) ?? new NoMetricCollector());
        services.AddSingleton<ISessionContext, SessionContext>();
        // Registered under the static type of Buffers. The handler below requests it as
        // IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>>, so if the two types differ,
        // that resolution fails at run time.
        services.AddSingleton(serviceProvider =>
        {
            // The lambda ignores its argument, so every request the writer makes gets this one
            // file connector, and all streams write under the one output folder.
            var connectorService = new FilePacketWriterConnectorService(config.StreamApi.OutputFolder);
            return DirectPacketWriting.Create(
                serviceProvider.GetRequiredService<ILogger>(),
                _ => connectorService,
                serviceProvider.GetRequiredService<IMetricCollector>(),
                serviceProvider.GetRequiredService<ISessionContext>(),
                config.StreamApi.DataSource,
                config.StreamApi.AutoStreams,
                config.StreamApi.AppNameToStream,
                config.StreamApi.UseStringIdentifier,
                config.StreamApi.NumberOfBuffers,
                config.StreamApi.UtcOffset).Buffers;
        });
        // One handler over all the buffers, shared by the validated-block handler and the
        // configuration writer. Data and configuration packets with the same session key therefore
        // land in the same buffer.
        services.AddSingleton<IHandler<IReadOnlyList<IPacketDto>>>(serviceProvider => new PacketDtoBuffersHandler(
            serviceProvider.GetRequiredService<IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>>>()));
        // The data format client gets a registry of its own, not shared with any other
        // registration here.
        services.AddSingleton<IValidatedMessageBlockInfoHandler>(serviceProvider => new BatchValidatedMessageBlockInfoHandlerFactory().Create(
            new BatchValidatedMessageBlockInfoHandlerFactoryOption(
                serviceProvider.GetRequiredService<ILogger>(),
                new DataFormatManagerServiceClient(new DataFormatRegistry()),
                serviceProvider.GetRequiredService<ISessionBasedEssentialsService>(),
                new TimestampUtilities(),
                serviceProvider.GetRequiredService<IEngineeringConversionMetricUpdater>(),
                serviceProvider.GetRequiredService<IHandler<IReadOnlyList<IPacketDto>>>())));
        // A singleton, so the configuration writer and the listener both take their
        // SessionStateNotifier from this one component.
        services.AddSingleton(serviceProvider => new MessageValidatorComponent(
            serviceProvider.GetRequiredService<ILogger>(),
            serviceProvider.GetRequiredService<ISessionBasedEssentialsService>(),
            new PulFilesRdaSettingsLoader(serviceProvider.GetRequiredService<ILogger>(), config.PulFileSearchPaths, rdaValidatorFactory),
            serviceProvider.GetRequiredService<IValidatedMessageBlockInfoHandler>(),
            serviceProvider.GetRequiredService<IMessageValidatorMetricUpdater>(),
            config.DefaultChecksumWaitInSeconds));
        // Writes each session's configuration, with its restricted parameters and events removed, once the
        // session has started.
        services.AddSingleton(serviceProvider =>
        {
            // This factory runs only when the writer is first resolved. The writer subscribes to
            // the component's events in its constructor, so configs processed before then never
            // reach it.
            var component = serviceProvider.GetRequiredService<MessageValidatorComponent>();
            // One conversion factory serves the parameter, event and virtual definition factories.
            var conversions = new ConversionDefinitionDtoFactory();
            return new ConfigurationPacketWriterService(
                serviceProvider.GetRequiredService<ILogger>(),
                serviceProvider.GetRequiredService<IHandler<IReadOnlyList<IPacketDto>>>(),
                new ConfigurationPacketDtoFactory(new ParameterDefinitionDtoFactory(conversions), new EventDefinitionDtoFactory(conversions),
                    new GroupDefinitionDtoFactory(), new VirtualDefinitionDtoFactory(conversions)),
                component.SessionStateNotifier,
                component.ConfigPacketProcessor);
        });
        services.AddSingleton<IRemoteDatafeedServerListener>(serviceProvider =>
        {
            // The same component instance that the configuration writer resolves, so both hold the
            // same SessionStateNotifier.
            var component = serviceProvider.GetRequiredService<MessageValidatorComponent>();
            return new BridgeListener(
                serviceProvider.GetRequiredService<ILogger>(),
                new DataBufferHandlerFactory(),
                new QuadDecodingConfig(config.BatchDecodingLevel),
                serviceProvider.GetRequiredService<IQuadDecoderMetricsUpdater>(),
                component.ValidatorServiceFactory,
                component.SessionStateNotifier,
                serviceProvider.GetRequiredService<ISessionContext>(),
                new LicenceFactory(),
                new LicenceValidator(),
                new LicenceSaver());
        });
        // Built by the container from none of the registrations above; the listener reaches it
        // only as an argument to Start.
        services.AddSingleton<IRemoteDataFeedService, RemoteDataFeedService>();
        return services;
    }

    /// <summary>Stands in for the metric collector when none is configured.</summary>
    private sealed class NoMetricCollector : IMetricCollector
    {
        /// <summary>
        /// Also used when a collector is configured but Provide returns null. Both overloads
        /// discard their arguments, so no step is recorded or published.
        /// </summary>
        public void Add(ulong messageId, ulong correlationId, int stepNumber)
        {
        }

        public void Add(ulong messageId, ulong correlationId, int stepNumber, long timestampTick)
        {
        }
    }
}
