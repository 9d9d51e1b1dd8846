/*
 * Disposable holder that exposes an IKafkaProducer and has its own start call and a publish call
 * taking a RoutingDataPacket instead of raw bytes.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions.Broking.KafkaBroking;

public interface IKafkaProducerHolder : IDisposable
{
    IKafkaProducer Producer { get; }

    void Initiate();

    void Publish(RoutingDataPacket dataPacket);
}
