/*
 * Keeps the override rules for publishing and consuming in separate lists, both defaulting to
 * empty.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

public class KafkaConfigOverrideWhitelist
{
    public List<KafkaConfigOverrideRule> Publish { get; set; } = new();
    public List<KafkaConfigOverrideRule> Consume { get; set; } = new();
}
