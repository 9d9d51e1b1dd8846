/*
 * Converts a SynchroDataPacketDto, which is columns of samples plus a list of timestamps, into one
 * "SynchroData" envelope. Columns are converted the same way as in the periodic factory, and the
 * data format gains the parameter identifier list only when useStringIdentifier is set. The
 * timestamps are copied from the DTO, and the whole set goes to the shared tracker only when at
 * least one is present.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System.Collections.Generic;
using DoubleSample = MELRONIX.Streaming.OpenData.DoubleSample;
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class SynchroDataPacketFactory
    {
        private readonly string typeName;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        public SynchroDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
            // The suffix removal yields "SynchroData" as the envelope Type.
            typeName = nameof(SynchroDataPacket).Replace("Packet", "");
        }

        public IReadOnlyList<Streaming.OpenData.Packet> Create(SynchroDataPacketDto packet, bool useStringIdentifier)
        {
            // Arrays are sized from the DTO, and column i lands at sampleColumns[i], so column
            // order is kept. An empty Columns array gives a packet with no columns.
            int columnsLength = packet.Columns.Length;
            SampleColumn[] sampleColumns = new SampleColumn[columnsLength];
            for (int i = 0; i < columnsLength; i++)
            {
                SampleColumnDto column = packet.Columns[i];
                int columnValuesLength = column.Values.Length;
                DoubleSample[] doubleSamples = new DoubleSample[columnValuesLength];
                for (int j = 0; j < columnValuesLength; j++)
                {
                    Contracts.EngineeringConversion.DoubleSample sample = column.Values[j];
                    DoubleSample doubleSample = new DoubleSample
                    {
                        Status = sample.DataStatus,
                        Value = sample.Value,
                    };
                    doubleSamples[j] = doubleSample;
                }

                // The collection initializer appends every converted sample in order to the
                // repeated Samples field.
                DoubleSampleList doubleSampleList = new DoubleSampleList { Samples = { doubleSamples } };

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
            // Without the flag, only DataFormatIdentifier describes the parameters.
            if (useStringIdentifier)
            {
                sampleDataFormat.ParameterIdentifiers = new ParameterList
                {
                    ParameterIdentifiers = { packet.ParameterIdentifiers }
                };
            }
            var synchroDataPacket = new SynchroDataPacket
            {
                DataFormat = sampleDataFormat,
                Columns = { sampleColumns },
            };

            // AddRange copies the DTO timestamps into the repeated field in their original order.
            // The copies are what gets tracked and serialized.
            synchroDataPacket.Timestamps.AddRange(packet.Timestamps);
            // With an empty timestamp list, the tracker is not called, so this packet adds nothing
            // to the session's recorded range.
            if (synchroDataPacket.Timestamps.Count > 0)
            {
                minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, synchroDataPacket.Timestamps);
            }

            IReadOnlyList<Streaming.OpenData.Packet> result = new[]
            {
                new Streaming.OpenData.Packet
                {
                    Content = synchroDataPacket.ToByteString(),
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
