/*
 * Converts an ErrorPacketDto into one Streaming.OpenData packet. It copies the DTO's fields into a
 * protobuf ErrorPacket and maps the contract error type and status enums onto the stream enums. It
 * then reports the timestamp to the shared tracker under the session key. Finally it wraps the
 * serialized message in an envelope that is non-essential, typed "Error", and carries the DTO's
 * session key and message id.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;


namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class ErrorDataPacketFactory
    {
        private readonly string typeName;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        /// <summary>
        /// PacketFactory passes one tracker instance to this factory and to every other timestamped
        /// data factory, so timestamps from all packet kinds are recorded in the same place.
        /// </summary>
        public ErrorDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
            // Removing the "Packet" suffix from the protobuf type name gives "Error", which is the
            // envelope Type that tells readers how to parse Content.
            typeName = nameof(ErrorPacket).Replace("Packet", "");
        }

        public IReadOnlyList<Streaming.OpenData.Packet> Create(ErrorPacketDto packet)
        {
            // An unknown error type or status maps to Unspecified.
            ErrorPacket errorPacket = new ErrorPacket
            {
                ApplicationName = packet.AppName,
                ErrorIdentifier = packet.Identifier,
                Timestamp = packet.TimeSinceEpoch,
                Description = packet.Description,
                Group = packet.Group,
                Name = packet.Name,
                Type = packet.Type == Contracts.EngineeringConversion.Enumerations.ErrorType.Current ? Streaming.OpenData.ErrorType.Current : packet.Type == Contracts.EngineeringConversion.Enumerations.ErrorType.Logged ? Streaming.OpenData.ErrorType.Logged : Streaming.OpenData.ErrorType.Unspecified,
                Status = packet.Status == Contracts.EngineeringConversion.Enumerations.ErrorStatus.Set ? Streaming.OpenData.ErrorStatus.Set : packet.Status == Contracts.EngineeringConversion.Enumerations.ErrorStatus.Cleared ? Streaming.OpenData.ErrorStatus.Cleared : Streaming.OpenData.ErrorStatus.Unspecified
            };
            // The value tracked is the protobuf Timestamp, which was just set from
            // packet.TimeSinceEpoch. Tracking happens before serialization, so the time is
            // recorded even if serialization later throws.
            minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, errorPacket.Timestamp);

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    // ToByteString serializes the protobuf message. The envelope carries only
                    // these bytes plus routing fields (session key, Type, Id).
                    Content = errorPacket.ToByteString(),
                    IsEssential = false,
                    SessionKey = packet.SessionKey,
                    Type = typeName,
                    Id = packet.MessageId
                }
            };

            return result;
        }
    }
}
