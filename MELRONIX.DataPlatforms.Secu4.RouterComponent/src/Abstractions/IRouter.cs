/*
 * Router contract that extends IRouteReadingWritingComponent and adds start and shut-down calls,
 * plus a call that takes one RoutingDataPacket at a time.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.Routing.Shared.Abstractions;


namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions
{
    public interface IRouter:IRouteReadingWritingComponent
    {
        void Initiate();
        void ShutDown();
        void Route(RoutingDataPacket dataPacket);
       
    }
}
