using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Factories;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;
using MELRONIX.DataPlatforms.EngineeringConversion.PrometheusMetrics;
using DataType = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.DataType;

namespace MELRONIX.DataPlatforms.Tests.EngineeringConversion;

public class EngineeringConversionTests
{
    /// <summary>
    /// This is the data source label; the metric counters are read back by session and this value.
    /// </summary>
    private const string Source = "car";

    /// <summary>
    /// The caller hands in 019's data-format client; this one numbers each parameter list or event key
    /// from 100 in the order first asked.
    /// </summary>
    private sealed class DataFormats : IDataFormatManagerServiceClient
    {
        private readonly Dictionary<string, ulong> ids = new();

        /// <summary>
        /// Ids are handed out on first request. The first key gets 100 + 0 = 100 and the second
        /// gets 101. A repeated key gets its earlier id back.
        /// </summary>
        private ulong Id(string key) => ids.TryGetValue(key, out var id) ? id : ids[key] = 100 + (ulong)ids.Count;

        /// <summary>
        /// The key joins the identifiers in order, so the same parameters listed in another order
        /// get a new id.
        /// </summary>
        public ulong GetParameterDataFormatId(string dataSource, IReadOnlyList<string> parameters) => Id(dataSource + "|" + string.Join(",", parameters));

        public IReadOnlyList<string> GetParametersList(string dataSource, ulong dataFormat) => throw new NotSupportedException();

        public ulong GetEventDataFormatId(string dataSource, string eventKey) => Id(dataSource + "|" + eventKey);

        public string GetEventIdentifier(string dataSource, ulong dataFormat) => throw new NotSupportedException();
    }

    /// <summary>
    /// The caller hands in the essentials service too; row conversion only asks it for the buffer byte order.
    /// </summary>
    private sealed class Essentials : ISessionBasedEssentialsService
    {
        /// <summary>
        /// Subscriptions are dropped, and nothing here raises these events.
        /// </summary>
        public event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed { add { } remove { } }
        public event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed { add { } remove { } }
        public event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed { add { } remove { } }
        public event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed { add { } remove { } }
        public void ProcessCfg(string sessionKey, uint configId, CancellationToken cancellationToken) => throw new NotSupportedException();
        public void ProcessPgv(string sessionKey, PgvFindingOption pgvHeaderVersion, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(string sessionKey, ushort paramId) => throw new NotSupportedException();
        public SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(string sessionKey, byte controllerId) => throw new NotSupportedException();
        /// <summary>
        /// Every buffer reads as big endian, whatever the controller or address range.
        /// </summary>
        public ByteOrder ProviderByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress, uint bufferEndAddress) => ByteOrder.BigEndian;
        public EventDescriptionInfo ProvideEventDescriptionInfo(string sessionKey, ushort id) => throw new NotSupportedException();
        public void PurgeSessionInfo(string sessionKey) => throw new NotSupportedException();
    }

    /// <summary>
    /// Single packets and lists both land in one list, in arrival order.
    /// </summary>
    private sealed class Sink : IHandler<IPacketDto>, IHandler<IReadOnlyList<IPacketDto>>
    {
        public List<IPacketDto> Packets { get; } = [];

        public void Handle(IPacketDto obj) => Packets.Add(obj);

        public void Handle(IReadOnlyList<IPacketDto> obj) => Packets.AddRange(obj);
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty sink.
    /// </summary>
    private readonly TestLogger logger = new();
    private readonly Sink sink = new();

    private List<IPacketDto> ConvertInBatch(params IValidatedMessageBlockInfo[] blocks)
    {
        new BatchValidatedMessageBlockInfoHandlerFactory().Create(new BatchValidatedMessageBlockInfoHandlerFactoryOption(
            logger, new DataFormats(), new Essentials(), new TimestampUtilities(), new EngineeringConversionMetricUpdater(), sink)).Handle(blocks);
        return sink.Packets;
    }

    private List<IPacketDto> ConvertOneByOne(params IValidatedMessageBlockInfo[] blocks)
    {
        // The same sink fills every packet output slot, so every packet kind ends up in one list.
        new ValidatedMessageBlockInfoHandlerFactory().Create(new ValidatedMessageBlockInfoHandlerFactoryOption(
            logger, sink, sink, sink, sink, sink, sink, sink, sink, sink, sink, new DataFormats(), new Essentials(), new TimestampUtilities(), null!)).Handle(blocks);
        return sink.Packets;
    }

    /// <summary>
    /// The coefficients make raw = (y - offset) / gain, so y = raw × gain + offset. For example,
    /// Rational(2, 10) turns 5 into 20.
    /// </summary>
    private static RationalConversionInfo Rational(double gain, double offset) => new("rational", "", "", 0, 1, -offset, 0, 0, gain);

    /// <summary>
    /// Only the named arguments vary. Controller, table and app ids are all 1, and the byte order
    /// is big endian.
    /// </summary>
    private static ParameterCalcInfo Parameter(string identifier, DataType dataType, IBaseConversionInfo conversion, uint mask = 0xFFFF,
        short shift = 0, double offset = 0, uint address = 0, IReadOnlyList<ErrorDefinitionsInfo>? errors = null) =>
        new(1, 1, 1, "App", 1, address, identifier, shift, mask, 0, ByteOrder.BigEndian, dataType, "conversion", offset, null,
            errors ?? [], conversion, "", "", [], [], identifier, "", 0, 0, 0, 0, true, true);

    /// <summary>A word whose Value is the given number.</summary>
    private static Word W(ushort value) => new((byte)value, (byte)(value >> 8));

    /// <summary>
    /// The block time is these whole seconds, and the packet's own count is added in nanoseconds.
    /// So Aux(1) with 500 gives 1_000_000_500.
    /// </summary>
    private static AuxDataInfo Aux(int epochSeconds) =>
        new(DoubleWord.Zero, Word.Zero, Word.Zero, Word.Zero, Word.Zero, new QuadVersionWord(Word.Zero), 0, DateTimeOffset.UnixEpoch.AddSeconds(epochSeconds));

    /// <summary>
    /// This is controller 1 with a buffer starting at 0x100. A parameter at address A reads word (A
    /// - 0x100) / 2, so 0x102 reads the second word.
    /// </summary>
    private static ValidatedRowPacketInfo RowBlock(string session, Word[] words, params ParameterCalcInfo[] parameters) =>
        new(new RowTelemetryPacketInfo(
                new RowPacketHeaderInfo(new ControllerIdAndRegionSizeInfo(1, new RegionSizeInfo(1, 4)), new BlockFormatInfo(TelemetryPacketType.Row, 0, 0), Word.Zero, Word.Zero),
                new DataWords(words), Aux(2), 300, new AddressInfo(0x100, 0x108, 0x100, 0x200), Source, session, 5, 6, false),
            new SampleDataProcessingContext(parameters));

    [Fact]
    public void A_periodic_block_with_rational_conversions_gives_engineering_columns_and_is_counted()
    {
        // The metric counters are labelled by session and are shared across tests. A fresh session
        // keeps this test's counts apart.
        var session = "periodic-" + Guid.NewGuid();
        var low = Parameter("low:App", DataType.Unsigned16Bit, Rational(2, 10), mask: 0x00FF, offset: 0.5);
        var high = Parameter("high:App", DataType.Unsigned16Bit, Rational(1, 0), mask: 0x00FF, shift: 8);
        var block = new ValidatedPeriodicPacketInfo(
            new PeriodicTelemetryPacketInfo(
                new PeriodicPacketHeaderInfo(new PeriodicBlockIdInfo(0x42, FrequencyCode.OneHz, 1000), new BlockFormatInfo(TelemetryPacketType.FourWordWideBand, 0, 0), Word.Zero, Word.Zero),
                new DataWords([W(0x0A05), W(0x0103)]), Aux(1), 500, Source, session, 7, 8, true),
            new SampleDataProcessingContext([low, high]));
        // The start block is sent before the periodic block, so the session start comes out first
        // and carries OffloadData.
        var start = new ValidatedStartOfSessionInfo(new StartOfSessionBlockInfo(Source, session, 7, 1, TimeSpan.Zero, true));

        var packets = ConvertInBatch(start, block);

        Assert.True(Assert.IsType<SessionStartDto>(packets[0]).OffloadData);
        var periodic = Assert.IsType<PeriodicDataPacketDto>(packets[1]);
        // This is the first data format asked for, hence 100.
        Assert.Equal(100UL, periodic.DataFormat);
        Assert.Equal(1_000_000_500UL, periodic.StartTime);
        Assert.Equal(1000UL, periodic.Interval);
        Assert.Equal(["low:App", "high:App"], periodic.ParameterIdentifiers);
        Assert.True(periodic.OffloadData);
        // The group's offset (its first parameter's) is added to every column after conversion.
        Assert.Equal([20.5, 16.5], periodic.Columns[0].Values.Select(v => v.Value));
        // The high column is shifted before it is masked: 0x0A05 >> 8 = 10, then + 0.5 = 10.5. The
        // low column: 0x05 × 2 + 10 + 0.5 = 20.5.
        Assert.Equal([10.5, 1.5], periodic.Columns[1].Values.Select(v => v.Value));
        Assert.All(periodic.Columns[0].Values, v => Assert.Equal(DataStatus.Valid, v.DataStatus));
        // Both counters read 2: two blocks were handed in and two packets came out.
        Assert.Equal(2, MetricsProvider.EngineeringConversionInputCounter.WithLabels(session, Source).Value);
        Assert.Equal(2, MetricsProvider.EngineeringConversionOutputCounter.WithLabels(session, Source).Value);
    }

    [Fact]
    public void A_row_block_gives_one_row_of_values_read_from_each_parameters_address()
    {
        var speed = Parameter("speed:App", DataType.Unsigned16Bit, Rational(0.5, 0), offset: 1, address: 0x102);
        var temperature = Parameter("temperature:App", DataType.Signed16Bit, Rational(1, 0), address: 0x106);

        // Row words are read high byte first: 0x01,0x2C is 300 and 0xFF,0xFE is -2.
        var packets = ConvertOneByOne(RowBlock("row", [W(9), new Word(0x01, 0x2C), W(9), new Word(0xFF, 0xFE)], speed, temperature));

        var row = Assert.IsType<RowDataPacketDto>(Assert.Single(packets));
        // 300 × 0.5 + 1 = 151; the signed type reads 0xFFFE as -2.
        Assert.Equal([151.0, -2.0], row.Row.Values.Select(v => v.Value));
        Assert.Equal(["speed:App", "temperature:App"], row.ParameterIdentifiers);
        Assert.Equal(100UL, row.DataFormat);
        // Aux(2) gives 2 s, plus 300 ns.
        Assert.Equal(2_000_000_300UL, row.Timestamp);
        Assert.Equal("App", row.AppName);
    }

    [Fact]
    public void An_error_packet_is_made_for_a_valid_sample_whose_error_bit_sets_and_not_for_an_invalid_one()
    {
        ErrorDefinitionsInfo[] Errors() => [new("App", 1, 1, "E1", "overheat", "status", "status-log", "engine", "too hot", 0)];
        var status = Parameter("status:App", DataType.Unsigned16Bit, Rational(1, 0), address: 0x100, errors: Errors());

        // The value 1 at 0x100 sets the error, giving one error packet after the row and storing 1
        // as LastErrorValue.
        var packets = ConvertOneByOne(RowBlock("errors", [new Word(0x00, 0x01)], status));

        Assert.IsType<RowDataPacketDto>(packets[0]);
        var error = Assert.IsType<ErrorPacketDto>(Assert.Single(packets.Skip(1)));
        Assert.Equal((ErrorStatus.Set, ErrorType.Current, "E1:App"), (error.Status, error.Type, error.Identifier));
        Assert.Equal(1u, status.LastErrorValue);

        // This is a new parameter, so the LastErrorValue stored above plays no part.
        var fresh = Parameter("status:App", DataType.Unsigned16Bit, Rational(1, 0), errors: Errors());
        var sample = new RowSampleWords([new Word(0x00, 0x01)], ByteOrder.BigEndian, fresh);
        var row = new SampleRowDto(1);
        // Marking the sample Missing must stop the parser from making an error packet, even though
        // the same word set the error above.
        row.Values[0] = new DoubleSample(1, DataStatus.Missing);
        var words = new RowSampleWordsInfo([sample], 0, Source, "errors", DateTimeOffset.UnixEpoch, 0, 0, false);
        Assert.Empty(new ErrorPacketInfoParser(logger, new TimestampUtilities()).Parse((words, new ErrorPacketInfo([sample], row, "errors", Source, 0))));
    }

    [Fact]
    public void A_rational_conversion_without_a_linear_term_gives_the_square_root()
    {
        // raw = y², so the quadratic in y has no linear term.
        Assert.Equal(3, new ValueConverterFactory().Create(new RationalConversionInfo("square", "", "", 1, 0, 0, 0, 0, 1)).Convert(9));
    }

    [Fact]
    public void A_not_full_periodic_block_takes_its_sample_count_from_its_last_word()
    {
        var session = "not-full-" + Guid.NewGuid();
        var value = Parameter("value:App", DataType.Unsigned16Bit, Rational(1, 0));
        ValidatedPeriodicPacketInfo Block(params Word[] words) => new(
            new PeriodicTelemetryPacketInfo(
                new PeriodicPacketHeaderInfo(new PeriodicBlockIdInfo(0x43, FrequencyCode.OneHz, 1000), new BlockFormatInfo(TelemetryPacketType.FourWordWideBandNotFull, 0, 0), Word.Zero, Word.Zero),
                new DataWords(words), Aux(1), 500, Source, session, 7, 8, false),
            new SampleDataProcessingContext([value]));

        // In a not-full block the last word is the sample count and is not a sample itself. So (7,
        // 8, 1) gives one sample, 7, and (7, 0) gives none.
        var packets = ConvertInBatch(new ValidatedStartOfSessionInfo(new StartOfSessionBlockInfo(Source, session, 7, 1, TimeSpan.Zero, false)),
            Block(W(7), W(8), W(1)), Block(W(7), W(0)));

        var periodic = packets.OfType<PeriodicDataPacketDto>().ToList();
        Assert.Equal([7.0], periodic[0].Columns[0].Values.Select(v => v.Value));
        Assert.Empty(periodic[1].Columns[0].Values);
    }

    [Fact]
    public void A_negative_value_of_a_parameter_with_error_definitions_still_gives_its_row()
    {
        ErrorDefinitionsInfo[] errors = [new("App", 1, 1, "E1", "overheat", "status", "status-log", "engine", "too hot", 0)];
        var status = Parameter("status:App", DataType.Signed16Bit, Rational(1, 0), address: 0x100, errors: errors);

        // 0xFF,0xFE reads as -2. Only the row packet comes out: no error packet and no failure.
        var packets = ConvertOneByOne(RowBlock("negative-errors", [new Word(0xFF, 0xFE)], status));

        Assert.Equal([-2.0], Assert.IsType<RowDataPacketDto>(Assert.Single(packets)).Row.Values.Select(v => v.Value));
    }

    [Fact]
    public void A_synchro_block_gives_its_values_and_their_intervals()
    {
        var pressure = Parameter("pressure:App", DataType.Unsigned16Bit, Rational(10, 0), offset: 3);
        // After the first word, samples and intervals alternate. The samples give 2 × 10 + 3 = 23
        // and 256 × 10 + 3 = 2563. The interval words 25 and 30 come out as 100 and 120.
        var block = new ValidatedSynchroPacketInfo(
            new SynchroTelemetryPacketInfo(
                new SynchroPacketHeaderInfo(new SynchroBlockIdInfo(0x10, true), new BlockFormatInfo(TelemetryPacketType.TwelveWordSynchro, 0, 0), Word.Zero, Word.Zero),
                new DataWords([W(4), new Word(0x00, 0x02), W(25), new Word(0x01, 0x00), W(30)]), Aux(0), 900, Source, "synchro", 0, 0, false),
            new SynchroDataProcessingContext(pressure, ByteOrder.BigEndian));

        var synchro = Assert.IsType<SynchroDataPacketDto>(Assert.Single(ConvertOneByOne(block)));

        Assert.Equal([23.0, 2563.0], synchro.SampleColumn.Values.Select(v => v.Value));
        Assert.Equal([100u, 120u], synchro.Intervals);
        // Aux(0) gives no seconds, so the start time is just the 900.
        Assert.Equal(900UL, synchro.StartTime);
        Assert.Equal(["pressure:App"], synchro.ParameterIdentifiers);
    }

    [Fact]
    public void An_event_gives_its_three_words_through_their_conversions()
    {
        // Text conversions hand back the raw number. So 2 and 5 stay 2.0 and 5.0, whether or not
        // the table lists them.
        var text = new TextConversionInfo("gear", "", "", [1, 2], ["first", "second"], "neutral");
        var description = new EventDescriptionInfo(new EventHolderInfo("w1", text), new EventHolderInfo("w2", Rational(2, 0)),
            new EventHolderInfo("w3", text), "gear change", EventPriority.High, 12, "App", 1, 1);
        var block = new ValidatedEventPacketInfo(
            new EventPacketInfo(new EventInfo(77, 12, W(2), W(21), W(5)), Aux(3), Source, "events", 0, 0, false),
            new EventDataProcessingContext(description));

        var dto = Assert.IsType<EventPacketDto>(Assert.Single(ConvertOneByOne(block)));

        // The middle word goes through Rational(2, 0): 21 × 2 = 42.
        Assert.Equal((2.0, 42.0, 5.0), (dto.EventData1, dto.EventData2, dto.EventData3));
        // The key is the event id and app name; the time is 3 s plus 77 ns.
        Assert.Equal(("12:App", 100UL, 3_000_000_077UL), (dto.Key, dto.DataFormat, dto.NanosecondsSinceEpoch));
    }

    [Fact]
    public void Formula_conversions_run_through_ncalc_and_tables_interpolate()
    {
        var factory = new ValueConverterFactory();

        // fconv_dummy stands for the raw value: floor(7 / 2) + 0.5 = 3.5.
        Assert.Equal(3.5, factory.Create(new FormulaConversionInfo("half", "", "", "floor(fconv_dummy / 2) + 0.5")).Convert(7));
        // The table interpolates between (0, 100) and (10, 200), so 4 gives 140.
        Assert.Equal(140, factory.Create(new TableConversionInfo("table", "", "", [0, 10], [100, 200], true)).Convert(4));
    }
}
