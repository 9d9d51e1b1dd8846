/*
 * Supplies Kafka security settings that replace those read from files.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

public interface IKafkaSecurityConfigProvider
{
    KafkaSecurityConfig Provide();
}
