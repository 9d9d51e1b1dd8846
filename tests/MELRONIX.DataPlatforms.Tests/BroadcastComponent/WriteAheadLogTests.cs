using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Routing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Tests.BroadcastComponent;

public sealed class WriteAheadLogTests : IDisposable
{
    private readonly string directory = Path.Combine(Path.GetTempPath(), "wal-" + Guid.NewGuid());

    public void Dispose() => Directory.Delete(directory, true);

    [Fact]
    public void Segments_roll_at_the_size_and_a_torn_record_is_cut_off_at_reopen()
    {
        // The segment roll size is 100 bytes. Ten records with 40-byte payloads land in 5 files,
        // two per segment.
        using (var wal = new SegmentedWriteAheadLog(directory, false, 100, new TestLogger()))
        {
            for (var gsn = 1; gsn <= 10; gsn++)
            {
                wal.Append(Record(gsn, new byte[40]));
            }

            wal.Flush();
            Assert.Equal(5, Directory.GetFiles(directory).Length);
            Assert.Equal(new long[] { 4, 5, 6, 7, 8, 9, 10 }, wal.ReadFrom(4).Select(record => record.Gsn));
            // A gsn not above the head is refused, so gsns must strictly rise.
            Assert.Throws<InvalidOperationException>(() => wal.Append(Record(10, [])));
        }

        var last = Directory.GetFiles(directory).Order().Last();
        // Trailing bytes that form no full record mimic a torn write. Reopening must drop them and
        // keep the head at 10.
        File.AppendAllText(last, "torn");

        using (var wal = new SegmentedWriteAheadLog(directory, false, 100, new TestLogger()))
        {
            Assert.Equal(10, wal.HeadGsn);
            wal.Append(Record(11, [7]));
            Assert.Equal(new byte[] { 7 }, wal.ReadFrom(11).Single().Payload);
        }
    }

    [Fact]
    public void Compaction_drops_what_every_target_has_passed_and_keeps_what_the_cache_needs()
    {
        var logger = new TestLogger();
        // A roll size of 1 puts each record in its own segment, so compaction can drop records one
        // at a time.
        using var wal = new SegmentedWriteAheadLog(directory, false, 1, logger);
        using var controlWal = new ControlWriteAheadLog(new SegmentedWriteAheadLog(Path.Combine(directory, "control"), false, 1, logger));
        var cache = new ControlCache();
        // The lower cursor, 3, is what every target has passed, so gsn 1 to 3 may go and the tail
        // becomes 4.
        var targets = new[] { new FixedCursorTarget(6), new FixedCursorTarget(3) };
        var sequencer = new Sequencer(wal, cache, new BroadcastRouter(targets), controlWal, null);
        sequencer.Sequence(FeedMessageType.InitialiseSession, "closed", false, []);
        sequencer.Sequence(FeedMessageType.InitialiseSession, "open", false, []);
        sequencer.Sequence(FeedMessageType.CloseSession, "closed", false, []);
        for (var i = 0; i < 5; i++)
        {
            sequencer.Sequence(FeedMessageType.PublishTelemetryMessage, "open", false, []);
        }

        // The one-hour interval leaves only the explicit Compact call to run.
        var compactor = new WalCompactor(wal, sequencer, targets, cache, TimeSpan.FromHours(1), new TaskDelayProvider(), logger, null, controlWal);
        compactor.Compact();

        Assert.Equal(4, wal.TailGsn);
        Assert.Equal(Enumerable.Range(4, 5).Select(gsn => (long)gsn), wal.ReadFrom(0).Select(record => record.Gsn));
        // The control log still holds gsn 2 and 3 after the main log has dropped them.
        Assert.Equal(new long[] { 2, 3 }, controlWal.ReadFrom(0).Select(record => record.Gsn));
        // The router hands all 8 sequenced records to the target whatever its cursor.
        Assert.Equal(8, targets[0].Received);
    }

    private static WalRecord Record(long gsn, byte[] payload) => new(gsn, FeedMessageType.PublishTelemetryMessage, "s", false, payload);

    private sealed class FixedCursorTarget(long cursor) : IDownstreamTarget
    {
        public int Received { get; private set; }

        public string Name => "fixed";

        public long CursorGsn => cursor;

        public void Start() { }

        public void Stop() { }

        public void Enqueue(WalRecord record) => Received++;
    }
}
