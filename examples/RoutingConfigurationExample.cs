using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

namespace MELRONIX.DataPlatforms.Examples;

/// <summary>
/// Loads the Secu4 publisher and consumer routing configurations (each with its broker override file) from a
/// folder, by default the shipped configs/, and prints the routes.
/// </summary>
public static class RoutingConfigurationExample
{
    public static void Run(string[] args)
    {
        // With no argument it reads the configs folder beside the built program.
        var folder = args.FirstOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "configs");

        // The override provider is given the base provider and the broker file. Provide is called
        // on the override provider, so the printed settings come from that provider.
        var publishing = new JsonKafkaPublisherBrokerOverrideProvider(
            new JsonKafkaPublisherConfigurationProvider(Path.Combine(folder, "kafka-publisher.json")),
            Path.Combine(folder, "kafka-publisher-broker.json")).Provide().KafkaRoutingConfig;
        Console.WriteLine($"publishing to {publishing.KafkaPublishingConfig.BootstrapServers}, " +
                          $"dead letters to {publishing.DeadLetterTopic}, security {publishing.Security?.Protocol.ToString() ?? "none"}");
        foreach (var route in publishing.KafkaRoutes)
        {
            // A route without a partition prints "any".
            Console.WriteLine($"  publish route {route.Name} -> {route.Topic} partition {route.Partition?.ToString() ?? "any"}");
        }

        var consuming = new JsonKafkaConsumerBrokerOverrideProvider(
            new JsonKafkaConsumerConfigurationProvider(Path.Combine(folder, "kafka-consumer.json")),
            Path.Combine(folder, "kafka-consumer-broker.json")).Provide();
        foreach (var config in consuming.KafkaConsumingConfigs)
        {
            var listening = config.KafkaListeningConfig;
            Console.WriteLine($"  consume route {config.KafkaRoutes.Name} <- {config.KafkaRoutes.Topic} " +
                              $"(group {listening.GroupId}, from {listening.AutoOffsetReset} {listening.FromOffset})");
        }
    }
}
