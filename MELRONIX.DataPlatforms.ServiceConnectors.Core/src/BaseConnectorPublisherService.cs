/*
 * Runs one publisher as a lifecycle-managed service: each lifecycle override forwards to the
 * matching publisher call. Publish passes data straight through, so whether it is sent, queued or
 * dropped depends only on the publisher's own state.
 */
using System;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class BaseConnectorPublisherService<TData> : Service, IPublisherService<TData>
{
    private readonly ILogger logger;

    public BaseConnectorPublisherService(
        string name,
        IPublisher<TData> publisher,
        ILogger logger)
        : base(name, logger)
    {
        this.logger = logger;
        Publisher = publisher;
    }

    public IPublisher<TData> Publisher { get; }

    public void Publish(TData data)
    {
        Publisher.Publish(data);
    }

    protected override void Initiating()
    {
        Publisher.Initiate();
    }

    protected override void Starting()
    {
        // A failed start is logged and swallowed, so the service lifecycle carries on even if the
        // publisher did not start.
        try
        {
            Publisher.Start();
        }
        catch (Exception e)
        {
            logger.Error($"error starting publisher service:{Environment.NewLine}{e}");
        }
    }

    protected override void Stopping()
    {
        Publisher.Stop();
    }

    protected override void Pausing()
    {
        Publisher.Pause();
    }

    protected override void Restarting()
    {
        // From Paused, BasePublisher ignores both Stop and Start, so a restart leaves the
        // publisher paused with its queue intact.
        Publisher.Stop();
        Publisher.Start();
    }

    protected override void Resuming()
    {
        Publisher.Resume();
    }
}
