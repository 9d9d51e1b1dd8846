/*
 * Contract for a publisher with a start call, a publish call taking one RoutingDataPacket, and a
 * shutdown call.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions.Broking;

public interface IBrokerPublisher
{
    void Initiate();
    void Publish(RoutingDataPacket data);
    void Shutdown();
}
