/*
 * Drives the quad decoding handler end to end. Each test builds raw data buffers with the
 * QuadBuilder helpers and sends them through a handler made by DataBufferHandlerFactory. It then
 * inspects what reaches a recording IMessageBlockInfoHandler and the test logger. The handler is
 * expected to turn buffers into typed block infos, number them within a session, stamp each with
 * its buffer's session key and update session-labelled counters on the static metric provider. A
 * malformed buffer is expected to stop the whole batch and log one error instead of publishing
 * anything.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;
using MELRONIX.DataPlatforms.QuadDecoder.PrometheusMetrics;
using static MELRONIX.DataPlatforms.Tests.QuadDecoder.QuadBuilder;

namespace MELRONIX.DataPlatforms.Tests.QuadDecoder;

public class DataBufferHandlerTests
{
    /// <summary>
    /// Records every batch the handler hands over. Calls keeps one entry per Handle call, so tests
    /// can count how the decoding level groups the output. All flattens the batches back into one
    /// stream in arrival order.
    /// </summary>
    private sealed class Collector : IMessageBlockInfoHandler
    {
        public List<IReadOnlyList<IMessageBlockInfo>> Calls { get; } = [];

        public IEnumerable<IMessageBlockInfo> All => Calls.SelectMany(c => c);

        /// <summary>
        /// ToList copies the incoming list, so a recorded call keeps its contents even if the
        /// handler reuses or clears its own list afterwards.
        /// </summary>
        public void Handle(IReadOnlyList<IMessageBlockInfo> messageBlockInfos) => Calls.Add(messageBlockInfos.ToList());
    }

    /// <summary>
    /// The expected PacketBaseSequence values below are this value plus the raw sequence written
    /// into the quad. For example, the row packet written with sequence 5 is expected as Base + 5.
    /// </summary>
    private const ulong Base = 2UL << 32;

    /// <summary>
    /// Builds a fresh handler for each call and pushes all buffers through a single Handle call.
    /// Every buffer first gets the same session key, so the output and the metric labels can be
    /// checked against it.
    /// </summary>
    private static (Collector, TestLogger) Run(BatchDecodingLevel level, IReadOnlyList<DataBuffer> buffers, string session = SessionKey)
    {
        var collector = new Collector();
        var logger = new TestLogger();
        foreach (var buffer in buffers) buffer.SessionKey = session;
        var handler = new DataBufferHandlerFactory().Create(
            new DataBufferHandlerFactoryOption(new QuadDecodingConfig(level), logger, collector, new QuadDecoderMetricUpdater()));
        handler.Handle(buffers);
        return (collector, logger);
    }

    /// <summary>
    /// handleCalls is the number of batches the collector should see for the same eleven blocks: 11
    /// with no batching, 8 at Medium, and 4 at High and ExtraHigh. Only the grouping changes; the
    /// decoded content is the same at every level.
    /// </summary>
    [Theory]
    [InlineData(BatchDecodingLevel.None, 11)]
    [InlineData(BatchDecodingLevel.Medium, 8)]
    [InlineData(BatchDecodingLevel.High, 4)]
    [InlineData(BatchDecodingLevel.ExtraHigh, 4)]
    public void Every_kind_of_block_comes_out_with_its_fields_and_sequence_numbers(BatchDecodingLevel level, int handleCalls)
    {
        // One quad holds four kinds of packet: a synchro packet, two eight-word wide-band periodic
        // packets that the test expects to merge into one low-rate info, a CAN packet, and an
        // event block with two events.
        var mixed = Quad([
            Telemetry(16, SynchroId(0x100, true), TelemetryPacketType.TwelveWordSynchro, 0x10, 0, 0x5555),
            [.. Telemetry(8, PeriodicId(0x0AA, FrequencyCode.OneHz), TelemetryPacketType.FourWordWideBand, 1, 0, 0x1111),
             .. Telemetry(8, PeriodicId(0x0BB, FrequencyCode.TenHz), TelemetryPacketType.FourWordWideBand, 2, 0, 0x2222)],
            Telemetry(16, 0x0001, TelemetryPacketType.Can10, 3),
            EventBlock(16, (7, 0x21, [1, 2, 3]), (0x0001_0002_0003, 0x22, [4, 5, 6]))]);
        // Five quads in one data buffer yield eight block infos between start and end of session.
        // They are expected to be numbered 2 to 9 in this order: periodic, row, synchro, low-rate,
        // CAN, events, stats and PGV id.
        var data = Wrap(
            PeriodicQuad(0x123, FrequencyCode.OneThousandHzSub1, 0x1_2345_6789, 2, 0xABCD),
            Quad([Telemetry(64, 0x0500, TelemetryPacketType.Row, 5, 2, 0x0000, 0x1000, 0x7777)]),
            mixed,
            StatsQuad(0x12345678, 3, LapTriggerSourceType.PitLaneLapTrigger, 100000),
            PgvIdQuad(0x42, 7, 0xA, 0xB, 0xC, 0xD, 0x1, 0x2, 0x3, 0x4));
        // A session key per level keeps the static, session-labelled counters checked at the end
        // apart from the other theory cases.
        var session = "all-" + level;

        // The coverage cursor comes after the end of session and is expected to carry MessageId 1
        // again, so numbering starts over once a session ends.
        var (collector, logger) = Run(level, [StartOfSession(), data, EndOfSession(), CoverageCursor(123456789)], session);

        // The logger must stay empty; any warning or error on this well-formed input fails the
        // test.
        Assert.Empty(logger.Lines);
        Assert.Equal(handleCalls, collector.Calls.Count);
        var infos = collector.All.ToList();
        Assert.Equal(11, infos.Count);
        Assert.All(infos, i => Assert.Equal(session, i.SessionKey));
        T One<T>() => Assert.Single(infos.OfType<T>());

        Assert.Equal(1UL, One<StartOfSessionBlockInfo>().MessageId);
        Assert.Equal(10UL, One<EndOfSessionBlockInfo>().MessageId);
        Assert.Equal(123456789UL, One<CoverageCursorBlockInfo>().CoverageCursorTime);
        Assert.Equal(1UL, One<CoverageCursorBlockInfo>().MessageId);

        var periodic = One<PeriodicTelemetryPacketInfo>();
        Assert.Equal(2UL, periodic.MessageId);
        Assert.Equal(Base + 0x1_2345_6789, periodic.PacketBaseSequence);
        Assert.Equal(0x123, periodic.PeriodicHeaderInfo.PeriodicBlockIdInfo.ParamId);
        Assert.Equal(FrequencyCode.OneThousandHzSub1, periodic.PeriodicHeaderInfo.PeriodicBlockIdInfo.FrequencyCode);
        // OneThousandHzSub1 is expected to give a 1 ms interval: 1 / 1000 Hz = 1,000,000 ns.
        Assert.Equal(1_000_000UL, periodic.PeriodicHeaderInfo.PeriodicBlockIdInfo.IntervalInNanoseconds);
        Assert.Equal(0xABCD, periodic.DataWords.Words[0].Value);
        Assert.Equal(60, periodic.DataWords.Words.Length);

        var row = One<RowTelemetryPacketInfo>();
        Assert.Equal(3UL, row.MessageId);
        Assert.Equal(Base + 5, row.PacketBaseSequence);
        Assert.Equal(5, row.RowHeaderInfo.ControllerIdAndRegionSizeInfo.ControllerId);
        Assert.Equal(256, row.RowHeaderInfo.ControllerIdAndRegionSizeInfo.RegionSizeInfo.NumberOfBlocksInRowRegion);
        Assert.Equal((4096u, 4212u, 3864u, 33559u),
            (row.AddressInfo.StartAddress, row.AddressInfo.EndAddress, row.AddressInfo.BufferStartAddress, row.AddressInfo.BufferEndAddress));
        Assert.Equal(0x7777, row.DataWords.Words[0].Value);

        var synchro = One<SynchroTelemetryPacketInfo>();
        Assert.Equal(4UL, synchro.MessageId);
        Assert.Equal(Base + 0x10, synchro.PacketBaseSequence);
        Assert.Equal(0x100, synchro.SynchroHeaderInfo.SynchroBlockIdInfo.ParamId);
        Assert.True(synchro.SynchroHeaderInfo.SynchroBlockIdInfo.IsActive);
        Assert.Equal(0x5555, synchro.DataWords.Words[0].Value);

        var lowRate = One<LowRateTelemetryPacketInfo>();
        Assert.Equal(5UL, lowRate.MessageId);
        // The merged low-rate info keeps both wide-band packets' own sequence numbers (raw 1 and
        // 2) and their separate headers.
        Assert.Equal((Base + 1, Base + 2), (lowRate.PacketBaseSequence, lowRate.PacketBaseSequence2));
        Assert.Equal(0x0AA, lowRate.HeaderInfo1.PeriodicBlockIdInfo.ParamId);
        Assert.Equal(FrequencyCode.TenHz, lowRate.HeaderInfo2.PeriodicBlockIdInfo.FrequencyCode);
        Assert.Equal(((ushort)0x1111, (ushort)0x2222), (lowRate.DataWords.Words[0].Value, lowRate.DataWords2.Words[0].Value));

        var can = One<CanTelemetryPacketInfo>();
        Assert.Equal(6UL, can.MessageId);
        Assert.Equal(Base + 3, can.PacketBaseSequence);
        Assert.Equal(16, can.DataWords.Words.Length);

        var events = One<EventSpecialFunctionPacketInfo>();
        Assert.Equal(7UL, events.MessageId);
        // EventWord2 of the first event is its third data word, 3 from [1, 2, 3].
        Assert.Equal((7UL, (ushort)0x21, (ushort)3), (events.EventInfo1.SequenceNumber, events.EventInfo1.EventId, events.EventInfo1.EventWord2.Value));
        Assert.Equal((0x0001_0002_0003UL, (ushort)0x22), (events.EventInfo2.SequenceNumber, events.EventInfo2.EventId));

        var stats = One<StatsPacketInfo>();
        Assert.Equal(8UL, stats.MessageId);
        Assert.Equal(0x12345678u, stats.ConfigInfo.ConfigurationId);
        Assert.Equal(((ushort)3, LapTriggerSourceType.PitLaneLapTrigger, 100000UL),
            (stats.LapInfo.LastLapNumber, stats.LapInfo.LapTriggerSourceType, stats.LapInfo.TimestampLastLap));

        var pgv = One<PgvIdSpecialSpecialFunctionPacketInfo>();
        Assert.Equal(9UL, pgv.MessageId);
        Assert.Equal(((ushort)0x42, (ushort)7, "ABCD1234"), (pgv.ApplicationId, pgv.PgvId, pgv.Checksum));

        // The counters reflect only the data buffer: five quads, one buffer, its eight decoded
        // blocks and its length in bytes. The start, end and coverage buffers add nothing.
        Assert.Equal(5, QuadDecoderMetricProvider.NumberOfQuadsProcessed.WithLabels(session, DataSource).Value);
        Assert.Equal(1, QuadDecoderMetricProvider.NumberOfDataBufferProcessed.WithLabels(session, DataSource).Value);
        Assert.Equal(8, QuadDecoderMetricProvider.NumberOfMessageBlockPublished.WithLabels(session, DataSource).Value);
        Assert.Equal(data.Buffer.Length, QuadDecoderMetricProvider.NumberOfProcessedBytes.WithLabels(session, DataSource).Value);
    }

    [Fact]
    public void A_batch_that_ends_one_session_and_starts_the_next_labels_each_block_with_its_own_session()
    {
        // Keys are set by hand instead of through Run, because Run gives every buffer the same
        // key. Each block is expected to keep the key of the buffer it came from, even across a
        // session boundary inside one batch.
        var collector = new Collector();
        var buffers = new[] { EndOfSession(), StartOfSession(), Wrap(PeriodicQuad(1, FrequencyCode.OneHz, 1)) };
        buffers[0].SessionKey = "first";
        buffers[1].SessionKey = buffers[2].SessionKey = "second";

        new DataBufferHandlerFactory().Create(new DataBufferHandlerFactoryOption(
            new QuadDecodingConfig(BatchDecodingLevel.ExtraHigh), new TestLogger(), collector, new QuadDecoderMetricUpdater())).Handle(buffers);

        Assert.Equal(["first", "second", "second"], collector.All.Select(i => i.SessionKey));
    }

    [Fact]
    public void Dropped_and_version_zero_quads_vanish()
    {
        // The first quad carries the drop flag and the second has version 0; neither should
        // produce an info.
        var buffer = Wrap(
            Quad([Telemetry(64, PeriodicId(1, FrequencyCode.OneHz), TelemetryPacketType.SixtyWordWideBand, 1)], drop: true),
            Quad([Telemetry(64, PeriodicId(2, FrequencyCode.OneHz), TelemetryPacketType.SixtyWordWideBand, 1)], version: 0),
            PeriodicQuad(3, FrequencyCode.OneHz, 1));

        var (collector, _) = Run(BatchDecodingLevel.None, [buffer]);

        // The surviving quad gets MessageId 1, so skipped quads do not use up message ids.
        var periodic = Assert.IsType<PeriodicTelemetryPacketInfo>(Assert.Single(collector.All));
        Assert.Equal(3, periodic.PeriodicHeaderInfo.PeriodicBlockIdInfo.ParamId);
        Assert.Equal(1UL, periodic.MessageId);
    }

    [Theory]
    [InlineData("length")]
    [InlineData("timestamp")]
    public void A_malformed_buffer_aborts_the_batch_with_an_error(string fault)
    {
        // The fault goes into the first buffer only: either a declared package length one byte
        // short of a quad, or a default timestamp epoch.
        var bad = Wrap(PeriodicQuad(1, FrequencyCode.OneHz, 1));
        if (fault == "length") bad.PackageDataLength = QuadLength - 1;
        else bad.TimestampEpoch = default;

        // The valid second buffer in the same batch must also produce nothing. One bad buffer
        // discards the whole batch and leaves exactly one ERROR log line.
        var (collector, logger) = Run(BatchDecodingLevel.None, [bad, Wrap(PeriodicQuad(2, FrequencyCode.OneHz, 1))]);

        Assert.Empty(collector.Calls);
        Assert.StartsWith("ERROR", Assert.Single(logger.Lines));
    }
}
