using MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.MetricCollector.Client;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.OpenData;
using static MELRONIX.DataPlatforms.Tests.StreamApiConnector.PacketFactoryTests;
using static MELRONIX.DataPlatforms.Tests.TestHelpers;

namespace MELRONIX.DataPlatforms.Tests.StreamApiConnector;

public class DirectPacketWritingTests
{
    /// <summary>
    /// Keeps only message IDs, in call order; correlation, step and timestamp are ignored.
    /// </summary>
    private sealed class RecordingMetricCollector : IMetricCollector
    {
        public readonly List<ulong> MessageIds = new();

        public void Add(ulong messageId, ulong correlationId, int stepNumber) => MessageIds.Add(messageId);

        public void Add(ulong messageId, ulong correlationId, int stepNumber, long timestampTick) => MessageIds.Add(messageId);
    }

    [Fact]
    public async Task Dtos_through_the_buffers_reach_the_stream_files_per_data_source_and_stream()
    {
        var session = Guid.NewGuid().ToString();
        var oldSession = Guid.NewGuid().ToString();
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        var connectorService = new FilePacketWriterConnectorService(folder);
        var sessionContext = new SessionContext();
        // Only this key is active for "live"; packets for any other session key are discarded.
        sessionContext.SetActiveKeyForType("live", session);
        var metricCollector = new RecordingMetricCollector();
        // Only the "Chassis" group is mapped, to stream "chassis"; with autoStreams off the Engine
        // row lands on the main stream, whose name is empty.
        var (buffers, packetWriter) = DirectPacketWriting.Create(new TestLogger(), _ => connectorService, metricCollector, sessionContext, "DS",
            autoStreams: false, new Dictionary<string, string> { ["Chassis"] = "chassis" }, useStringIdentifier: true, numberOfBuffers: 1, TimeSpan.Zero);
        // TrySetResult, because the event may fire more than once and only the first result
        // counts.
        var finished = new TaskCompletionSource<(string dataSource, string sessionKey, Dictionary<string, string> identifiers)>();
        packetWriter.WritingPacketFinished += (_, e) => finished.TrySetResult(e);

        // A session that is no longer active is dropped and counted.
        buffers[0].Write([new PeriodicDataPacketDto(5, 1, 10, [Column(1)], "DS", oldSession, "Chassis", 1, 1, ["vCar:Chassis"], false)]);
        var row = new SampleRowDto(1);
        row.Values[0] = new(4);
        buffers[0].Write([
            new SessionStartDto("DS", session, 1, 1, false),
            new PeriodicDataPacketDto(5, 1000, 10, [Column(1, 2, 3)], "DS", session, "Chassis", 1, 2, ["vCar:Chassis"], false),
            new RowDataPacketDto(6, 1005, row, "DS", session, "Engine", 1, 3, ["oil:Engine"], false),
            new SessionEndDto("DS", session, 4, 1, false)]);

        var result = await finished.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // The minimum is the periodic start, 1000; the maximum, 1030 = 1000 + 3 samples × 10, lies
        // beyond the row at 1005.
        Assert.Equal(("DS", session, "1000", "1030"), (result.dataSource, result.sessionKey, result.identifiers["MinNanoSecSinceEpoch"], result.identifiers["MaxNanoSecSinceEpoch"]));

        var mainFile = connectorService.FileOf("DS", "");
        var chassisFile = connectorService.FileOf("DS", "chassis");
        // The files may still be written after the finished event; poll for up to 10 s until both
        // end with StreamStopped.
        for (var i = 0; i < 100 && (Read(mainFile).LastOrDefault()?.Type != "StreamStopped" || Read(chassisFile).LastOrDefault()?.Type != "StreamStopped"); i++)
        {
            await Task.Delay(100);
        }

        // The session end adds no packet to either file, and the unmapped Engine row stays on the
        // main stream.
        Assert.Equal(["StreamStarted", "NewSession", "RowData", "StreamStopped"], Read(mainFile).Select(packet => packet.Type));
        var chassis = Read(chassisFile);
        Assert.Equal(["StreamStarted", "PeriodicData", "StreamStopped"], chassis.Select(packet => packet.Type));
        Assert.Equal(new[] { 1.0, 2, 3 }, PeriodicDataPacket.Parser.ParseFrom(chassis[1].Content).Columns[0].DoubleSamples.Samples.Select(sample => sample.Value));
        Assert.Equal("chassis", StreamStoppedPacket.Parser.ParseFrom(chassis[2].Content).StreamName);

        // The metrics are static and shared; labels keyed by a fresh GUID session keep other
        // tests' counts out.
        Assert.Equal(3, MetricsProvider.NumberOfSamplesCreated.WithLabels(session, "DS", nameof(PeriodicDataPacketDto), "Chassis").Value);
        // The dropped packet is counted under the request type, not under its DTO type.
        Assert.Equal(1, MetricsProvider.NumberOfMessageDiscard.WithLabels(oldSession, "DS", "WriteDataPacketRequestDto").Value);
        Assert.Equal([1ul, 2, 3], metricCollector.MessageIds);
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task A_session_starting_in_the_batch_that_ends_the_previous_one_still_ends()
    {
        string[] sessions = [Guid.NewGuid().ToString(), Guid.NewGuid().ToString()];
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        var connectorService = new FilePacketWriterConnectorService(folder);
        var sessionContext = new SessionContext();
        // Only the second session is active, yet the first, started and ended in the same batch,
        // must still finish.
        sessionContext.SetActiveKeyForType("live", sessions[1]);
        var (buffers, packetWriter) = DirectPacketWriting.Create(new TestLogger(), _ => connectorService, new RecordingMetricCollector(), sessionContext, "DS",
            autoStreams: false, new Dictionary<string, string> { ["Chassis"] = "chassis" }, useStringIdentifier: true, numberOfBuffers: 1, TimeSpan.Zero);
        var finished = new System.Collections.Concurrent.ConcurrentQueue<string>();
        packetWriter.WritingPacketFinished += (_, e) => finished.Enqueue(e.sessionKey);

        buffers[0].Write([
            new SessionStartDto("DS", sessions[0], 1, 1, false),
            new PeriodicDataPacketDto(5, 1000, 10, [Column(1)], "DS", sessions[0], "Chassis", 2, 1, ["vCar:Chassis"], false),
            new SessionEndDto("DS", sessions[0], 3, 1, false),
            new SessionStartDto("DS", sessions[1], 4, 1, false),
            new PeriodicDataPacketDto(5, 2000, 10, [Column(2)], "DS", sessions[1], "Chassis", 5, 1, ["vCar:Chassis"], false),
            new SessionEndDto("DS", sessions[1], 6, 1, false)]);

        // Poll for up to 5 s until both sessions have reported.
        for (var i = 0; i < 50 && finished.Count < 2; i++)
        {
            await Task.Delay(100);
        }

        // Both sessions finish, in the order their ends were written.
        Assert.Equal(sessions, finished);
        // Data of the second session still reaches the chassis stream after the first session's
        // end.
        Assert.Contains(Read(connectorService.FileOf("DS", "chassis")), packet => packet.SessionKey == sessions[1] && packet.Type == "PeriodicData");
        Directory.Delete(folder, true);
    }
}
