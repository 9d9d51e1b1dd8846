using Google.Protobuf;
using MELRONIX.Streaming.API;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Tests.Streaming;

public class StreamingProtocolTests
{
    [Fact]
    public void Packet_with_periodic_data_parses_back_equal()
    {
        var periodic = new PeriodicDataPacket
        {
            DataFormat = new SampleDataFormat { ParameterIdentifiers = new ParameterList { ParameterIdentifiers = { "vCar:Chassis" } } },
            StartTime = 1_700_000_000_000_000_000,
            Interval = 1_000_000,
            Columns =
            {
                new SampleColumn
                {
                    DoubleSamples = new DoubleSampleList
                    {
                        Samples = { new DoubleSample { Value = 1.5, Status = DataStatus.Valid }, new DoubleSample { Status = DataStatus.Missing } },
                    },
                },
            },
        };
        var packet = new Packet { Type = "PeriodicData", SessionKey = "session-1", Content = periodic.ToByteString(), Id = 7 };
        var request = new WriteDataPacketRequest { Detail = new DataPacketDetails { Message = packet, DataSource = "source", Stream = "stream" } };

        var parsed = WriteDataPacketRequest.Parser.ParseFrom(request.ToByteArray());

        Assert.Equal(request, parsed);
        var content = PeriodicDataPacket.Parser.ParseFrom(parsed.Detail.Message.Content);
        Assert.Equal(periodic, content);
        Assert.Equal(SampleDataFormat.FormatOneofCase.ParameterIdentifiers, content.DataFormat.FormatCase);
        Assert.Equal(SampleColumn.ListOneofCase.DoubleSamples, content.Columns[0].ListCase);
    }
}
