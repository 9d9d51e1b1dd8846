namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs
{
    /// <summary>
    /// Marker for the transport-specific settings of an endpoint (a NATS subject, a NetMQ topic).
    /// </summary>
    public interface IEndpointDetailConfig
    {
    }
}
