/*
 * Builds the new-session envelope from a SessionStartDto. The NewSessionPacket carries the DTO's
 * data source and the UTC offset fixed at construction. The result is one non-essential
 * "NewSession" envelope with the DTO's session key and message id, and no timestamp is sent to any
 * tracker.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class SessionStartPacketFactory : ISessionStartPacketFactory
    {
        /// <summary>
        /// The suffix removal gives "NewSession" as the envelope Type.
        /// </summary>
        private readonly string typeName = nameof(NewSessionPacket).Replace("Packet", "");
        private readonly Duration utcOffset;

        public SessionStartPacketFactory(TimeSpan utcOffset)
        {
            // The offset is converted once: for example, TimeSpan.FromHours(-5) becomes a Duration
            // of -18000 seconds. Every session start created by this instance reports that same
            // offset.
            this.utcOffset = Duration.FromTimeSpan(utcOffset);
        }

        public IReadOnlyList<Streaming.OpenData.Packet> Create(SessionStartDto packetDto)
        {
            var sessionStartPacket = new NewSessionPacket
            {
                DataSource = packetDto.DataSource,
                UtcOffset = utcOffset
            };

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = sessionStartPacket.ToByteString(),
                    IsEssential = false,
                    SessionKey = packetDto.SessionKey,
                    Type = typeName,
                    Id = packetDto.MessageId
                }
            };

            return result;
        }
    }
}
