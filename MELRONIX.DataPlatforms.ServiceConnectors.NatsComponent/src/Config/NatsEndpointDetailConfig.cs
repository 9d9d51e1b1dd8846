/*
 * Holds the NATS-specific part of an endpoint's configuration: the subject it publishes or
 * subscribes to, fixed at construction.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config
{
    public class NatsEndpointDetailConfig :IEndpointDetailConfig  
    {
        public NatsEndpointDetailConfig(string subject)
        {
            Subject = subject;
        }
        public string Subject { get; }
        
    }
}
