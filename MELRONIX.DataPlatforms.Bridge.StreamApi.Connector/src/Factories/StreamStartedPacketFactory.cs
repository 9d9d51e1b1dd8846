/*
 * Creates the single "StreamStarted" envelope from plain arguments rather than a DTO. The session
 * key is written both inside the StreamStartedPacket and on the envelope, and the start time is
 * converted to a protobuf Timestamp in UTC. No timestamp is tracked.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.Streaming.OpenData;
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal class StreamStartedPacketFactory : IStreamStartedPacketFactory
    {
        /// <summary>
        /// The suffix removal gives "StreamStarted" as the envelope Type.
        /// </summary>
        private readonly string streamStartedTypeName = nameof(StreamStartedPacket).Replace("Packet", "");
        public IReadOnlyList<Streaming.OpenData.Packet> Create(string dataSource, string sessionKey, string streamName, DateTime startTime,ulong messageId)
        {
            // ToUniversalTime runs first because Timestamp.FromDateTime accepts only UTC values. A
            // Local time is shifted by the local offset, and an Unspecified time is treated as
            // local.
            var streamStartedPacket = new StreamStartedPacket
            {
                DataSource = dataSource,
                SessionKey = sessionKey,
                StartTime = Timestamp.FromDateTime(startTime.ToUniversalTime()),
                StreamName = streamName
            };

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = streamStartedPacket.ToByteString(),
                    IsEssential = false,
                    SessionKey = sessionKey,
                    Type = streamStartedTypeName,
                    Id = messageId
                }
            };
            return result;
        }
    }
}
