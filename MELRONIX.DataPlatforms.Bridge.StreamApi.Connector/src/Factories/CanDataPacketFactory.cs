/*
 * Turns one CAN frame DTO into a serialized raw CAN protobuf message. It wraps that message in a
 * single non-essential Packet envelope and reports the frame's nanosecond timestamp to a shared
 * min/max tracker keyed by session.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
	using System.Collections.Generic;

	using Google.Protobuf;

	using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
	using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
	using MELRONIX.Streaming.OpenData;

	using CanType = MELRONIX.Streaming.OpenData.CanType;

	internal sealed class CanDataPacketFactory
	{
		private readonly string typeName;

		private IMinMaxNanoSecSinceEpochTracker _minMaxNanoSecSinceEpochTracker;

		public CanDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
		{
			this._minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
			// Removes "Packet" from the protobuf class name, so every envelope carries
			// "RawCANData" as its Type.
			this.typeName = nameof(RawCANDataPacket).Replace(oldValue: "Packet",
				newValue: "");
		}

		public IReadOnlyList<Packet> Create(CanPacketDto packet)
		{
			// Only Receive maps to CanType.Receive; every other direction value becomes Transmit.
			var canDataPacket = new RawCANDataPacket
			                    {
				                    Bus = packet.CanBus,
				                    CanId = packet.CanId,
				                    Payload = ByteString.CopyFrom(packet.Payload),
				                    Type = packet.TxRx == MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.CanTxRx.Receive
					                    ? CanType.Receive
					                    : CanType.Transmit,
				                    Timestamp = packet.NanosecondsSinceEpoch
			                    };

			// Tracks the timestamp per session key on each call, and does so before serialization,
			// so it is recorded even if building the envelope fails.
			this._minMaxNanoSecSinceEpochTracker.Track(sessionKey: packet.SessionKey,
				timestamp: packet.NanosecondsSinceEpoch);

			return new[]
			       {
				       new Packet
				       {
					       Content = canDataPacket.ToByteString(),
					       IsEssential = false,
					       SessionKey = packet.SessionKey,
					       Type = this.typeName,
					       Id = packet.MessageId
				       }
			       };
		}
	}
}
