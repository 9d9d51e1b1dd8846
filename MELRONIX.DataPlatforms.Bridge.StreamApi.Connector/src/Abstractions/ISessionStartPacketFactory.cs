/*
 * Declares a conversion of one session-start DTO into a list of stream packets.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface ISessionStartPacketFactory
    {
        IReadOnlyList<Packet> Create(SessionStartDto packetDto);
    }
}
