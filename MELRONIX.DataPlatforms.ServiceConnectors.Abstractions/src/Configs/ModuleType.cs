/*
 * Enumerates the five module kinds: one in-app and four messaging transports.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

public enum ModuleType
{
    InApp,
    Nats,
    Kafka,
    RabbitMq,
    NetMq
}
