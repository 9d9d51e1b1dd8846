/*
 * Creates the single "StreamStopped" envelope from plain arguments. It mirrors
 * StreamStartedPacketFactory, but carries a stop time instead of a start time. The session key is
 * written both inside the message and on the envelope, and no timestamp is tracked.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.Streaming.OpenData;
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal class StreamStoppedPacketFactory : IStreamStoppedPacketFactory
    {
        /// <summary>
        /// The suffix removal gives "StreamStopped" as the envelope Type.
        /// </summary>
        private readonly string streamStoppedTypeName = nameof(StreamStoppedPacket).Replace("Packet", "");
        public IReadOnlyList<Streaming.OpenData.Packet> Create(string dataSource, string sessionKey, string streamName, DateTime stopTime,ulong messageId) 
        {
            // The stop time goes through ToUniversalTime before Timestamp.FromDateTime, which
            // requires UTC. An Unspecified kind is treated as local time.
            var streamStoppedPacket = new StreamStoppedPacket
            {
                DataSource = dataSource,
                SessionKey = sessionKey,
                StopTime = Timestamp.FromDateTime(stopTime.ToUniversalTime()),
                StreamName = streamName
            };

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = streamStoppedPacket.ToByteString(),
                    IsEssential = false,
                    SessionKey = sessionKey,
                    Type = streamStoppedTypeName,
                    Id = messageId
                }
            };

            return result;
        }
    }
}
