using Google.Protobuf;
using Google.Protobuf.Reflection;
using MELRONIX.DataPlatforms.RemoteDataFeed;

namespace MELRONIX.DataPlatforms.Tests.RemoteDataFeed;

public class RemoteDataFeedProtocolTests
{
    [Fact]
    public void PublishTelemetryMessageRequest_parses_back_equal()
    {
        var request = new PublishTelemetryMessageRequest
        {
            SessionKey = "session-1",
            DataBufferHolder = new RecordDataBufferHolder
            {
                Buffer = ByteString.CopyFrom(1, 2, 3, 4),
                NumPackageStructs = 1,
                TotalDataLength = 4,
                RecordDataType = RecordDataType.RetranQuad,
                TelemSyncHeader = true,
                RecordingIndex = RecordingIndex.Associate,
            },
            SentTimeTickCountMs = 1234,
            CoverageCursorNs = ulong.MaxValue,
        };

        var parsed = PublishTelemetryMessageRequest.Parser.ParseFrom(request.ToByteArray());

        Assert.Equal(request, parsed);
        Assert.Equal(RecordDataType.RetranQuad, parsed.DataBufferHolder.RecordDataType);
    }

    [Fact]
    public void Reflection_descriptor_binds_the_generated_messages_and_the_service()
    {
        var file = RemoteDataFeedReflection.Descriptor;

        Assert.Equal(24, file.MessageTypes.Count);
        // each generated class reaches the descriptor at its own index, the one the first-commit list binds it to
        Assert.All(file.MessageTypes, type => Assert.Same(type, ((IMessage)Activator.CreateInstance(type.ClrType)!).Descriptor));
        Assert.Same(file.MessageTypes[0], HeartbeatRequest.Descriptor);

        var service = Assert.Single(file.Services);
        Assert.Same(service, RemoteDataFeedService.Descriptor);
        Assert.Equal(11, service.Methods.Count);
        Assert.True(service.FindMethodByName("PublishTelemetryMessages").IsClientStreaming);
        Assert.Equal("ma.dataplatforms.remotedatafeed.v1.RemoteDataFeedService", service.FullName);
    }
}
