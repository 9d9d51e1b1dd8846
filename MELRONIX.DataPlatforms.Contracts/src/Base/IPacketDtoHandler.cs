/*
 * Declares a contract for receiving a read-only batch of packet DTOs typed by the engineering
 * conversion namespace.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.Contracts.Base
{
    public interface IPacketDtoHandler
    {
        void Handle(IReadOnlyList<IPacketDto> packets);
    }
}
