/*
 * Wraps an already built protobuf MarkerPacket in a Streaming.OpenData envelope typed "Marker". It
 * is the only factory shown that marks its envelope essential. Its Create is static, so
 * LapDataPacketFactory calls it without an instance.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal class MarkerPacketFactory
    {
        /// <summary>
        /// Static and computed once per process: "MarkerPacket" without its suffix is "Marker".
        /// </summary>
        private static readonly string TypeName =  nameof(MarkerPacket).Replace("Packet", "");

        public MarkerPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {

        }

        public static Streaming.OpenData.Packet Create(MarkerPacket markerPacket, string sessionKey, ulong messageId)
        {
            return new Streaming.OpenData.Packet
            {
                Content = markerPacket.ToByteString(),
                IsEssential = true,
                SessionKey = sessionKey,
                Type = TypeName,
                Id = messageId
            };
        }
    }
}
