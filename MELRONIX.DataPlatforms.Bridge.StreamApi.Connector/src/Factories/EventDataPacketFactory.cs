/*
 * Builds one "Event" envelope from an EventPacketDto. The protobuf EventPacket always carries the
 * numeric data format identifier and adds the string event identifier only when
 * useStringIdentifier is set. It also holds the three raw data values and the timestamp, which is
 * reported to the shared tracker. The envelope is non-essential, and its Id is the DTO's Id cast
 * to ulong.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class EventDataPacketFactory
    {
        private readonly string typeName;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        public EventDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
            // The suffix removal yields "Event" as the envelope Type.
            typeName = nameof(EventPacket).Replace("Packet", "");
        }

        public IReadOnlyList<Streaming.OpenData.Packet> Create(EventPacketDto packet, bool useStringIdentifier)
        {
            EventDataFormat eventDataFormat = new EventDataFormat
            {
                DataFormatIdentifier = packet.DataFormat
            };
            // Without the flag, EventIdentifier keeps its protobuf default, so receivers get only
            // DataFormatIdentifier.
            if (useStringIdentifier)
            {
                eventDataFormat.EventIdentifier = packet.EventIdentifier;
            }

            // RawValues always holds exactly three entries, in the order EventData1, EventData2,
            // EventData3, added through the repeated field's collection initializer.
            EventPacket eventPacket = new EventPacket
            {
                DataFormat = eventDataFormat,
                Timestamp = packet.NanosecondsSinceEpoch,
                RawValues = { packet.EventData1, packet.EventData2, packet.EventData3 }
            };
            // The tracked value is packet.NanosecondsSinceEpoch, copied through the protobuf
            // Timestamp field.
            minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, eventPacket.Timestamp);

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = eventPacket.ToByteString(),
                    IsEssential = false,
                    SessionKey = packet.SessionKey,
                    Type = typeName,
                    Id = (ulong)packet.Id
                }
            };
            return result;
        }
    }
}
