/*
 * Factory contract whose single parameterless method returns an IKafkaProducerHolder.
 */
namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions.Broking.KafkaBroking;
public interface IKafkaProducerHolderBuilder
{
    IKafkaProducerHolder Build();
}
