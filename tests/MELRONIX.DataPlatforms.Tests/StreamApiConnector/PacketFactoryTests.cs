using Google.Protobuf;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.Streaming.OpenData;
using OpenData = MELRONIX.Streaming.OpenData;
using DataStatus = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.DataStatus;
using DataType = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.DataType;
using DoubleSample = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.DoubleSample;
using ErrorStatus = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.ErrorStatus;
using ErrorType = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.ErrorType;
using EventPriority = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.EventPriority;
using FormulaType = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.FormulaType;

namespace MELRONIX.DataPlatforms.Tests.StreamApiConnector;

public class PacketFactoryTests
{
    private const string Session = "session-1";

    /// <summary>
    /// One valid double sample per value. Internal and static so other test classes can use it
    /// through "using static".
    /// </summary>
    internal static SampleColumnDto Column(params double[] values)
    {
        var column = new SampleColumnDto(values.Length);
        for (var i = 0; i < values.Length; i++) column.Values[i] = new DoubleSample(values[i], DataStatus.Valid);
        return column;
    }

    /// <summary>
    /// Carries a text conversion and an FDL formula, so the configuration test can check that both
    /// are mapped.
    /// </summary>
    internal static ParameterDefinitionDto Parameter(string identifier) => new(identifier, identifier, "Chassis", "a parameter", ["Group"], "kph",
        DataType.Signed16Bit, "%5.2f", 0, 100, 10, 90, [10, 100], false, false,
        new TextConversionDefinitionDto("conversion", [0, 1], ["off", "on"], "unknown"), new FormulaDefinitionDto(FormulaType.Fdl, "vCar * 2"));

    /// <summary>
    /// Builds the given number of parameter definitions, plus one event and one group; 200
    /// parameters are enough to pass the 7168-byte split limit.
    /// </summary>
    internal static ConfigurationPacketDto Configuration(int parameters) => new("config-1",
        Enumerable.Range(0, parameters).Select(i => Parameter($"parameter{i}:Chassis")).ToArray(),
        [new EventDefinitionDto("12:Chassis", "12:Chassis", 12, "Chassis", "an event", EventPriority.High, [], [DataType.Double64Bit], ["%f"], [], ["s"])],
        [new GroupDefinitionDto("Group", "Group", "Chassis", "a group", [])],
        Session, "DS", 9, "", 0, false, 1, 1, false);

    [Fact]
    public void Each_dto_kind_gives_its_packet_and_the_session_range_covers_their_timestamps()
    {
        var tracker = new MinMaxNanoSecSinceEpochTracker();
        // A one-hour UTC offset must come out as 3600 seconds in the NewSession packet.
        var factory = new PacketFactory(new SessionStartPacketFactory(TimeSpan.FromHours(1)), new SessionEndPacketFactory(), tracker);
        // Every DTO kind must give exactly one packet, under the shared session key.
        Packet Single(IPacketDto dto)
        {
            var packet = Assert.Single(factory.Create(dto, true));
            Assert.Equal(Session, packet.SessionKey);
            return packet;
        }

        var periodic = Single(new PeriodicDataPacketDto(5, 1000, 10, [Column(1, 2, 3)], "DS", Session, "Chassis", 1, 2, ["vCar:Chassis"], false));
        Assert.Equal("PeriodicData", periodic.Type);
        var periodicContent = PeriodicDataPacket.Parser.ParseFrom(periodic.Content);
        Assert.Equal(new[] { 1.0, 2, 3 }, periodicContent.Columns[0].DoubleSamples.Samples.Select(s => s.Value));
        Assert.Equal(OpenData.DataStatus.Valid, periodicContent.Columns[0].DoubleSamples.Samples[0].Status);
        Assert.Equal("vCar:Chassis", periodicContent.DataFormat.ParameterIdentifiers.ParameterIdentifiers.Single());

        var rowDto = new SampleRowDto(1);
        rowDto.Values[0] = new DoubleSample(4, DataStatus.Missing);
        var row = Single(new RowDataPacketDto(5, 900, rowDto, "DS", Session, "Chassis", 1, 3, ["vCar:Chassis"], false));
        Assert.Equal("RowData", row.Type);
        var rowContent = RowDataPacket.Parser.ParseFrom(row.Content);
        // A row packet takes the DTO's time, 900, as its only timestamp.
        Assert.Equal(900ul, rowContent.Timestamps.Single());
        Assert.Equal(OpenData.DataStatus.Missing, rowContent.Rows[0].DoubleSamples.Samples[0].Status);

        var synchro = Single(new SynchroDataPacketDto(5, 1100, [10, 20], Column(7, 8, 9), "DS", Session, "Chassis", 1, 4, ["vCar:Chassis"], false));
        Assert.Equal("SynchroData", synchro.Type);
        Assert.Equal(new uint[] { 10, 20 }, SynchroDataPacket.Parser.ParseFrom(synchro.Content).Intervals);

        var can = Single(new CanPacketDto(2, 0x100, [1, 2], CanTxRx.Receive, 1200, "DS", Session, "Chassis", 1, 5, false));
        Assert.Equal("RawCANData", can.Type);
        var canContent = RawCANDataPacket.Parser.ParseFrom(can.Content);
        // The CAN direction, the identifier 0x100 and the time 1200 must survive the mapping.
        Assert.Equal((CanType.Receive, 0x100u, 1200ul), (canContent.Type, canContent.CanId, canContent.Timestamp));

        var @event = Single(new EventPacketDto(12, "12:Chassis", 1300, 1, 2, 3, 77, "DS", Session, "Chassis", 1, 6, "12:Chassis", false));
        Assert.Equal("Event", @event.Type);
        var eventContent = EventPacket.Parser.ParseFrom(@event.Content);
        Assert.Equal("12:Chassis", eventContent.DataFormat.EventIdentifier);
        Assert.Equal(new[] { 1.0, 2, 3 }, eventContent.RawValues);

        var error = Single(new ErrorPacketDto("E1", "Overheat", "Engine", "too hot", ErrorType.Logged, ErrorStatus.Cleared, 1400, "DS", Session, "Chassis", 1, 7, false));
        Assert.Equal("Error", error.Type);
        var errorContent = ErrorPacket.Parser.ParseFrom(error.Content);
        Assert.Equal((OpenData.ErrorType.Logged, OpenData.ErrorStatus.Cleared), (errorContent.Type, errorContent.Status));

        var lap = Single(new LapPacketDto(5, 1500, 1, "DS", Session, 1, 8, false));
        // Lap markers are flagged essential, like configurations.
        Assert.Equal(("Marker", true), (lap.Type, lap.IsEssential));
        // The label is built from the lap number, so lap 5 gives "Lap 5" with value 5.
        Assert.Equal(("Lap 5", 5L), (MarkerPacket.Parser.ParseFrom(lap.Content).Label, MarkerPacket.Parser.ParseFrom(lap.Content).Value));

        var cursor = Single(new CoverageCursorUpdateDto("DS", Session, 9, 1, 1600, false));
        Assert.Equal(("CoverageCursorInfo", 1600ul), (cursor.Type, CoverageCursorInfoPacket.Parser.ParseFrom(cursor.Content).CoverageCursorTime));

        var start = Single(new SessionStartDto("DS", Session, 10, 1, false));
        Assert.Equal(("NewSession", 3600L), (start.Type, NewSessionPacket.Parser.ParseFrom(start.Content).UtcOffset.Seconds));
        var end = Single(new SessionEndDto("DS", Session, 11, 1, false));
        Assert.Equal(("EndOfSession", "DS"), (end.Type, EndOfSessionPacket.Parser.ParseFrom(end.Content).DataSource));

        var configuration = Single(Configuration(1));
        Assert.Equal(("Configuration", true), (configuration.Type, configuration.IsEssential));
        var configurationContent = ConfigurationPacket.Parser.ParseFrom(configuration.Content);
        var parameter = configurationContent.ParameterDefinitions.Single();
        Assert.Equal((OpenData.DataType.Sint16, OpenData.FormulaType.Fdl, "on"),
            (parameter.DataType, parameter.Formula.Type, parameter.Conversion.StringValues[1]));
        Assert.Equal(OpenData.EventPriority.High, configurationContent.EventDefinitions.Single().Priority);
        Assert.Equal("Group", configurationContent.GroupDefinitions.Single().Identifier);

        var started = Assert.Single(new StreamStartedPacketFactory().Create("DS", Session, "chassis", DateTime.UtcNow, 0));
        Assert.Equal(("StreamStarted", "chassis"), (started.Type, StreamStartedPacket.Parser.ParseFrom(started.Content).StreamName));
        var stopped = Assert.Single(new StreamStoppedPacketFactory().Create("DS", Session, "chassis", DateTime.UtcNow, 4));
        // The number passed last becomes the packet Id.
        Assert.Equal(("StreamStopped", 4ul), (stopped.Type, stopped.Id));

        // The row at 900 is the earliest, the lap at 1500 the latest; the coverage cursor is not a sample time.
        Assert.Equal((900ul, 1500ul), (tracker.GetMin(Session)!.Value, tracker.GetMax(Session)!.Value));
    }

    [Fact]
    public void A_configuration_above_7168_bytes_is_split_into_numbered_partial_packets()
    {
        // Offset and tracker play no part here; only the split is checked.
        var factory = new PacketFactory(new SessionStartPacketFactory(TimeSpan.Zero), new SessionEndPacketFactory(), new MinMaxNanoSecSinceEpochTracker());

        var parts = factory.Create(Configuration(200), false).Select(packet => ConfigurationPacket.Parser.ParseFrom(packet.Content)).ToList();

        Assert.True(parts.Count > 1);
        // Every part is marked partial and carries the same config ID and the same total count.
        Assert.All(parts, part => Assert.True(part.PartialPacket && part.ConfigId == "config-1" && part.TotalPacketNumber == parts.Count));
        // Parts are numbered from 1 upwards, without gaps, in the order they are returned.
        Assert.Equal(Enumerable.Range(1, parts.Count).Select(i => (uint)i), parts.Select(part => part.PacketNumber));
        // Only the definition that crosses the limit may take a part past it.
        Assert.All(parts.SkipLast(1), part => Assert.True(part.CalculateSize() - part.ParameterDefinitions.Last().CalculateSize() <= 7168));
        // Splitting loses no definitions: all 200 parameters appear across the parts.
        Assert.Equal(200, parts.Sum(part => part.ParameterDefinitions.Count));
        // The single event definition appears in exactly one part.
        Assert.Single(parts.SelectMany(part => part.EventDefinitions));
    }
}
