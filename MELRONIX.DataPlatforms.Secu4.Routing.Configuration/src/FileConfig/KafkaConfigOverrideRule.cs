/*
 * Holds a key pattern and an allow flag, defaulting to "*" and allowed.
 */
namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

public class KafkaConfigOverrideRule
{
    public string Pattern { get; set; } = "*";
    public bool Allow { get; set; } = true;
}
