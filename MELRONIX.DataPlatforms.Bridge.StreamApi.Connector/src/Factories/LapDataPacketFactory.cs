/*
 * Turns a LapPacketDto into a lap marker. It fills a protobuf MarkerPacket with the lap time,
 * number and trigger source, and reports that time to the shared tracker. The marker is then
 * passed to MarkerPacketFactory.Create, which builds the single essential "Marker" envelope
 * returned here.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class LapDataPacketFactory
    {
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;

        public LapDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker) =>
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;

        public IReadOnlyList<Streaming.OpenData.Packet> Create(LapPacketDto packet)
        {
            // For lap 3, both Description and Label read "Lap 3" and Value is 3. EndTime is fixed
            // at 0, Type is always "Lap Trigger", and Source is the ToString text of
            // TriggerSource.
            var lapPacket = new MarkerPacket
            {
                Timestamp = packet.TimeSinceEpoch,
                EndTime = 0,
                Description = $"Lap {packet.Number}",
                Label = $"Lap {packet.Number}",
                Type = "Lap Trigger",
                Source = packet.TriggerSource.ToString(),
                Value = packet.Number
            };
            // The lap time is tracked before the marker is wrapped, using the same session key
            // that MarkerPacketFactory puts on the envelope.
            minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, lapPacket.Timestamp);
            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                MarkerPacketFactory.Create(lapPacket, packet.SessionKey, packet.MessageId)
            };
            return result;
        }
    }
}
