/*
 * Serializes a coverage cursor update (data source and cursor time) into a protobuf message and
 * wraps it in one non-essential Packet envelope that carries the DTO's session key and message id.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
	using System.Collections.Generic;

	using Google.Protobuf;

	using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
	using MELRONIX.Streaming.OpenData;

	internal sealed class CoverageCursorUpdatePacketFactory
	{
		/// <summary>
		/// Evaluates to "CoverageCursorInfo": the envelope Type is the protobuf class name without
		/// "Packet".
		/// </summary>
		private readonly string typeName =
			nameof(CoverageCursorInfoPacket).Replace(oldValue: "Packet",
				newValue: "");

		public IReadOnlyList<Packet> Create(CoverageCursorUpdateDto packetDto)
		{
			var cursorInfoPacket = new CoverageCursorInfoPacket
			                       {
				                       DataSource = packetDto.DataSource,
				                       CoverageCursorTime = packetDto.CoverageCursorTime
			                       };
			return new[]
			       {
				       new Packet
				       {
					       Content = cursorInfoPacket.ToByteString(),
					       IsEssential = false,
					       SessionKey = packetDto.SessionKey,
					       Type = this.typeName,
					       Id = packetDto.MessageId
				       }
			       };
		}
	}
}
