/*
 * Packet DTO that also carries a message id and a data buffer id.
 */
namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

public interface ITrackingPacketDto : IPacketDto
{
    ulong MessageId { get; }
    ulong DataBufferId { get; }
}
