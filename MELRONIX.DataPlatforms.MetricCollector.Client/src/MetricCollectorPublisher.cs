/*
 * Serializes batches of metric packets with MessagePack and hands the bytes to a publisher service
 * that it finds by name. That lookup runs only when the services host raises InitiateAllComplete.
 * Batches consumed before then, or when no matching service exists, are dropped without error.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Contracts.Metrics;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;
using MessagePack;

namespace MELRONIX.DataPlatforms.MetricCollector.Client;

internal class MetricCollectorPublisher : IBufferConsumer<IReadOnlyList<MetricPacket>>
{
    private readonly ILogger logger;

    private readonly IServicesHost servicesHost;

    private readonly string publisherServiceName;

    private IPublisherService<byte[]>? publisherService;

    public MetricCollectorPublisher(ILogger logger, IServicesHost servicesHost, string publisherServiceName)
    {
        this.logger = logger;
        this.servicesHost = servicesHost;
        this.publisherServiceName = publisherServiceName;

        this.servicesHost.InitiateAllComplete += ServicesHost_InitiateAllComplete;
    }

    public async Task Consume(IReadOnlyList<MetricPacket> item)
    {
        try
        {
            var packetCollection = new MetricPacketCollection
            {
                Packets = item
            };

            // The field is read once into a local, so the null check and the publish use the same
            // reference even if the event handler replaces the field in between.
            var service = publisherService;
            if (service is not null)
            {
                var buffer = MessagePackSerializer.Serialize(packetCollection);

                service.Publish(buffer);
            }
        }
        catch (Exception exp)
        {
            // Errors from serialization or publishing are logged and swallowed, so the batch is
            // lost instead of failing the caller.
            logger.Error(exp.ToString());
        }

        await Task.CompletedTask;
    }

    private void ServicesHost_InitiateAllComplete(object? sender, DateTime e)
    {
        publisherService = servicesHost.AllServices.OfType<IPublisherService<byte[]>>()
            .FirstOrDefault(i => i.Name == publisherServiceName);

        if (publisherService is null)
        {
            logger.Warning("metric collector publisher not found");
        }
    }
}
