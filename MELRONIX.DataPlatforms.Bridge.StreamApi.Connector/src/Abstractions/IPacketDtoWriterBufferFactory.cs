/*
 * Declares a factory that makes the requested number of auto-starting buffers, each holding lists
 * of packet DTOs, all given one UTC offset.
 */
using System;
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface IPacketDtoWriterBufferFactory
    {
        IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>> Create(int numberOfBuffers, TimeSpan utcOffset);
    }
}
