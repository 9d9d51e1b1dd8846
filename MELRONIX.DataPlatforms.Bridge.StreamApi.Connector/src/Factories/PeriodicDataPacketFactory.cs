/*
 * Converts a column-oriented PeriodicDataPacketDto into one "PeriodicData" envelope. Each DTO
 * column becomes a SampleColumn of double samples, copying each value and status. The data format
 * carries the numeric identifier and, when useStringIdentifier is set, the parameter identifier
 * list. The covered time range is computed from the start time, the interval and the first
 * column's sample count, and is passed to the shared tracker before the message is serialized.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;
using DoubleSample = MELRONIX.Streaming.OpenData.DoubleSample;


namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class PeriodicDataPacketFactory
    {
        private readonly string typeName;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        public PeriodicDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
            // The suffix removal yields "PeriodicData" as the envelope Type.
            typeName = nameof(PeriodicDataPacket).Replace("Packet", "");
        }

        public IReadOnlyList<Streaming.OpenData.Packet> Create(PeriodicDataPacketDto packet, bool useStringIdentifier)
        {
            // Output arrays are sized from the DTO counts, and column i always lands in
            // sampleColumns[i], so column order is preserved. An empty Columns array produces a
            // packet with no columns.
            int columnsLength = packet.Columns.Length;
            SampleColumn[] sampleColumns = new SampleColumn[columnsLength];
            for (int i = 0; i < columnsLength; i++)
            {
                SampleColumnDto column = packet.Columns[i];
                int columnValuesLength = column.Values.Length;
                DoubleSample[] doubleSamples = new DoubleSample[columnValuesLength];
                for (int j = 0; j < columnValuesLength; j++)
                {
                    // Status is converted by a numeric enum cast, so the contract and stream
                    // DataStatus enums must keep the same underlying values for each member.
                    Contracts.EngineeringConversion.DoubleSample sample = column.Values[j];
                    DoubleSample doubleSample = new DoubleSample
                    {
                        Status = (Streaming.OpenData.DataStatus)sample.DataStatus,
                        Value = sample.Value,
                    };
                    doubleSamples[j] = doubleSample;
                }
                
                // The collection initializer calls the repeated field's Add for the whole array,
                // appending every sample in order.
                DoubleSampleList doubleSampleList = new DoubleSampleList {Samples = { doubleSamples }};

                var doubleSampleColumn = new SampleColumn
                {
                    DoubleSamples = doubleSampleList
                };

                sampleColumns[i] = doubleSampleColumn;
            }

            SampleDataFormat sampleDataFormat = new SampleDataFormat
            {
                DataFormatIdentifier = packet.DataFormat
            };
            // Without the flag, ParameterIdentifiers stays unset and only DataFormatIdentifier
            // identifies the parameters.
            if (useStringIdentifier)
            {
                sampleDataFormat.ParameterIdentifiers = new ParameterList
                {
                    ParameterIdentifiers = { packet.ParameterIdentifiers}
                };
            }

            // Interval is cast from the DTO value to uint to fit the protobuf field.
            var periodicDataPacket = new PeriodicDataPacket
            {
                DataFormat = sampleDataFormat,
                Columns = { sampleColumns },
                Interval = (uint)packet.Interval,
                StartTime = packet.StartTime,
            };
            // Example: StartTime 1,000,000, Interval 500 and 4 samples in the first column give
            // endTime 1,002,000. With no columns, endTime equals startTime. Only the first
            // column's count is used, so other columns' lengths do not affect the range.
            var startTime = periodicDataPacket.StartTime;
            var endTime = startTime + (ulong)periodicDataPacket.Interval * (ulong)(periodicDataPacket.Columns.Count > 0
            ? periodicDataPacket.Columns[0].DoubleSamples.Samples.Count
            : 0);
            // Both bounds are handed to the tracker together as one two-element array.
            minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, new[] { startTime, endTime });

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = periodicDataPacket.ToByteString(),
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
