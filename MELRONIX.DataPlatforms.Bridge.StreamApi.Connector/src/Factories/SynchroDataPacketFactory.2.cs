/*
 * Turns one synchronised sample DTO into a single non-essential protobuf packet of type
 * SynchroData, and records the time span it covers with the min/max tracker. The DTO's one sample
 * column is projected into double samples, wrapped in a DoubleSampleList and then in a
 * SampleColumn. Intervals and start time are copied, and parameter identifiers are included only
 * when the caller asks for them.
 */
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;

internal sealed class SynchroDataPacketFactory
{
    private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
    private readonly string typeName;

    public SynchroDataPacketFactory(IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
    {
        this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
        // Yields "SynchroData", used as Packet.Type.
        this.typeName = nameof(SynchroDataPacket).Replace("Packet", "");
    }

    public IReadOnlyList<Packet> Create(SynchroDataPacketDto packet, bool useStringIdentifier)
    {
        // The single column is wrapped in a list so the projection below yields a sequence of
        // columns, which here always has exactly one element.
        var sampleColumnList = new List<SampleColumnDto>() { packet.SampleColumn };
        // DataStatus is converted by a numeric cast, so both enums must share underlying values;
        // the query is lazy and only runs when Columns.Add enumerates it.
        var sampleColumns = sampleColumnList.Select(sampleColumnDto => sampleColumnDto.Values.Select(j => new MELRONIX.Streaming.OpenData.DoubleSample
                                                                                             {
                                                                                                 Status = (MELRONIX.Streaming.OpenData.DataStatus)j.DataStatus,
                                                                                                 Value = j.Value
                                                                                             }))
                                                   .Select(values =>
                                                           {
                                                               var doubleSampleList = new DoubleSampleList();
                                                               doubleSampleList.Samples.Add(values);
                                                               return doubleSampleList;
                                                           })
                                                   .Select(doubleSample => new SampleColumn() { DoubleSamples = doubleSample });

        var dataformat = new SampleDataFormat() { DataFormatIdentifier = packet.DataFormat };

        // Without string identifiers, the data format carries only DataFormatIdentifier; with
        // them, it also carries the parameter identifier list.
        if (useStringIdentifier)
            dataformat.ParameterIdentifiers = new ParameterList()
                                              {
                                                  ParameterIdentifiers = { packet.ParameterIdentifiers }
                                              };

        var synchroDataPacket = new SynchroDataPacket()
                                {
                                    DataFormat = dataformat
                                };
        synchroDataPacket.Columns.Add(sampleColumns);
        synchroDataPacket.Intervals.Add(packet.Intervals);
        synchroDataPacket.StartTime = packet.StartTime;

        var startTimeNs = synchroDataPacket.StartTime;
        // The interval sum is accumulated as uint, so in an unchecked context a total above
        // uint.MaxValue wraps before it is added. Example: start 1000 with intervals 10, 20 and 30
        // gives an end of 1060.
        var endTimeNs = startTimeNs + packet.Intervals.Aggregate(0u, (a, b) => a + b);
        // The span is tracked when the packet is built, not when it is written, and it is keyed by
        // session key.
        minMaxNanoSecSinceEpochTracker.Track(packet.SessionKey, new[] { startTimeNs, endTimeNs });

        // Always a one-element array: unlike configuration data, synchro data is never split
        // across packets.
        return new[]
               {
                   new Packet
                   {
                       Content = synchroDataPacket.ToByteString(),
                       IsEssential = false,
                       SessionKey = packet.SessionKey,
                       Type = typeName,
                       Id = packet.MessageId
                   }
               };
    }
}
