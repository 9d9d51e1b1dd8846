/*
 * Builds a metric collector on request. It first registers a publisher service under a fixed name
 * with the services repository. It then creates a collector whose buffer consumer looks that
 * service up by the same name once the services host reports that initiation is complete. The
 * constructor only stores its arguments, and all work happens in Provide. Any exception while
 * building is logged as a warning and becomes a null result, so callers must handle null.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.MetricCollector.Contracts;

namespace MELRONIX.DataPlatforms.MetricCollector.Client;

public class MetricCollectorProvider : IMetricCollectorProvider
{
    /// <summary>
    /// This name is used both to register the publisher service and to look it up in
    /// MetricCollectorPublisher, so both sides must use the same value for the lookup to succeed.
    /// </summary>
    public const string PublisherServiceName = "metric_collector_publisher_service";

    private readonly ILogger logger;

    private readonly IServicesHost servicesHost;

    private readonly IServicesRepository servicesRepository;

    private readonly ICancellationTokenProvider cancellationTokenProvider;

    private readonly string collectorHost;

    private readonly int collectorPort;

    private readonly CommunicationType comType;

    private readonly int batchSize;

    private readonly int timeWindowSize;

    public MetricCollectorProvider(
        ILogger logger,
        IServicesHost servicesHost,
        IServicesRepository servicesRepository,
        ICancellationTokenProvider cancellationTokenProvider,
        string collectorHost,
        int collectorPort,
        CommunicationType comType = CommunicationType.Nats,
        int batchSize = 50000,
        int timeWindowSize = 5)
    {
        this.logger = logger;
        this.servicesHost = servicesHost;
        this.servicesRepository = servicesRepository;
        this.cancellationTokenProvider = cancellationTokenProvider;
        this.collectorHost = collectorHost;
        this.collectorPort = collectorPort;
        this.comType = comType;
        this.batchSize = batchSize;
        this.timeWindowSize = timeWindowSize;
    }

    /// <summary>
    /// Each call registers a further publisher service and returns a new collector, so calling it
    /// more than once gives several collectors and services.
    /// </summary>
    public IMetricCollector? Provide()
    {
        try
        {
            //create collector publisher

            var collectorPublisherFactory = new MetricCollectorPublisherFactory(logger, cancellationTokenProvider);

            var publisherService = collectorPublisherFactory.Create(servicesHost, collectorHost, collectorPort,
                comType);
            servicesRepository.Add(publisherService);

            //create collector
            var metricCollectorPublisher = new MetricCollectorPublisher(logger, servicesHost, PublisherServiceName);

            var metricCollector = new MetricCollector(metricCollectorPublisher, batchSize, timeWindowSize);

            return metricCollector;
        }
        catch (Exception)
        {
            logger.Warning("can not create metric collector");
        }

        return null;
    }
}
