/*
 * Contract whose one method takes the same arguments as IKafkaProducer.Produce: message bytes,
 * topic, and optional partition and key.
 */
namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.BrokersPublishers.KafkaBroking;

public interface IKafkaQueueFullRetryExecutor
{
    void Execute(byte[] message, string topic, int? partition = null, string key = null);
}
