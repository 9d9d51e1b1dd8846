/*
 * Declares a conversion of one packet DTO into a list of stream packets, with a flag choosing
 * string identifiers.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface IPacketFactory
    {
        IReadOnlyList<Packet> Create(IPacketDto packet, bool useStringIdentifier);
    }
}
