using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.BrokerWriter;

/// <summary>
/// The broker client a broker target writes its records through, to a stream of a domain.
/// </summary>
public sealed class SupportLibBrokerClient
{
    private readonly ILogger logger;

    public SupportLibBrokerClient(string brokerUrl, string domain, string stream, ILogger logger)
    {
        BrokerUrl = brokerUrl;
        Domain = domain;
        Stream = stream;
        this.logger = logger;
    }

    public string BrokerUrl { get; }

    public string Domain { get; }

    public string Stream { get; }
}
