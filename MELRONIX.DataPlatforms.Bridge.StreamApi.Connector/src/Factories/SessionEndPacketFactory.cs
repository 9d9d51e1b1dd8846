/*
 * Builds the end-of-session envelope from a SessionEndDto. The EndOfSessionPacket holds only the
 * data source and is serialized into one non-essential envelope carrying the DTO's session key and
 * message id. Unlike the data factories, it reports nothing to the timestamp tracker.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;


namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class SessionEndPacketFactory : ISessionEndPacketFactory
    {
        /// <summary>
        /// The suffix removal gives "EndOfSession", which is used as the envelope Type.
        /// </summary>
        private readonly string typeName = nameof(EndOfSessionPacket).Replace("Packet", "");

        public IReadOnlyList<Streaming.OpenData.Packet> Create(SessionEndDto packetDto)
        {
            var sessionEndPacket = new EndOfSessionPacket
            {
                DataSource = packetDto.DataSource
            };

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = sessionEndPacket.ToByteString(),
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
