/*
 * Packet DTO that also carries an app name.
 */
namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

public interface IAppBasedPacketDto : IPacketDto
{
    string AppName { get; }
}
