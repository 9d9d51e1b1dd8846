/*
 * Disposable producer contract with a start call and a send of raw bytes to a named topic;
 * partition and key are optional and default to null.
 */
namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions.Broking.KafkaBroking
{
    public interface IKafkaProducer : IDisposable
    {
        void Initiate();

        void Produce(byte[] message, string topic, int? partition = null, string key = null);

    }
}
