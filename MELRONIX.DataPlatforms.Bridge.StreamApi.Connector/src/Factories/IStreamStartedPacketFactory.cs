/*
 * Declares a factory that builds stream-started packets from data source, session key, stream
 * name, start time and a message id.
 */
using System;
using System.Collections.Generic;

using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal interface IStreamStartedPacketFactory
    {
        IReadOnlyList<Packet> Create(string dataSource, string sessionKey, string streamName, DateTime startTime, ulong messageId);
    }
}
