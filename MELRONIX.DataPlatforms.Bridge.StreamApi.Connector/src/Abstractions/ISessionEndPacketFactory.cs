/*
 * Declares a conversion of one session-end DTO into a list of stream packets.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface ISessionEndPacketFactory
    {
        IReadOnlyList<Packet> Create(SessionEndDto packetDto);
    }
}
