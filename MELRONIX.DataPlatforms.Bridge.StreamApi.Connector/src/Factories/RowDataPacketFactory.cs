/*
 * Converts a RowDataPacketDto, one row of values at a single timestamp, into one "RowData"
 * envelope. The row's values become double samples inside exactly one SampleRow. The DTO timestamp
 * becomes the packet's only timestamp and is reported to the shared tracker. The parameter
 * identifier list is added to the data format only when useStringIdentifier is set.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;
using DoubleSample = MELRONIX.Streaming.OpenData.DoubleSample;


namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class RowDataPacketFactory
    {
        private readonly string typeName;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        public RowDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
            // The suffix removal yields "RowData" as the envelope Type.
            typeName = nameof(RowDataPacket).Replace("Packet", "");
        }
        
        public IReadOnlyList<Streaming.OpenData.Packet> Create(RowDataPacketDto packet, bool useStringIdentifier)
        {
            // The output array is sized from the DTO row, and sample i comes from value i, so
            // value order is preserved. Status uses a numeric cast between the two DataStatus
            // enums.
            DoubleSample[] doubleSamples = new DoubleSample[packet.Row.Values.Length];
            for (int i = 0; i < packet.Row.Values.Length; i++)
            {
                Contracts.EngineeringConversion.DoubleSample doubleSample = packet.Row.Values[i];
                doubleSamples[i] = new DoubleSample
                {
                    Status = (Streaming.OpenData.DataStatus)doubleSample.DataStatus,
                    Value = doubleSample.Value,
                };
            }

            // Exactly one row is built, and Timestamps below gets exactly one entry, so the row
            // and its timestamp share index 0.
            List<SampleRow> sampleRows = new List<SampleRow>
            {
                new SampleRow
                {
                    DoubleSamples = new DoubleSampleList
                    {
                        Samples = { doubleSamples }
                    }
                }
            };

            SampleDataFormat sampleDataFormat = new SampleDataFormat
            {
                DataFormatIdentifier = packet.DataFormat
            };
            // Without the flag, only DataFormatIdentifier is sent.
            if (useStringIdentifier)
            {
                sampleDataFormat.ParameterIdentifiers = new ParameterList
                {
                    ParameterIdentifiers = { packet.ParameterIdentifiers}
                };
            }
            var rowDataPacket = new RowDataPacket
            {
                DataFormat = sampleDataFormat,
                Rows = { sampleRows },
                Timestamps = { packet.Timestamp }
            };
            // The DTO timestamp is tracked directly. It is the same value stored as the packet's
            // single timestamp.
            minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, packet.Timestamp);
            
            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = rowDataPacket.ToByteString(),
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
