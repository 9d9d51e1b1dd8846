using System.Buffers.Binary;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Tests.QuadDecoder;

/// <summary>
/// Hand-built RetranQuadEx quads and data buffers for tests. A quad is 142 bytes, 71 little-endian
/// words: 64 body words, then the aux section (64-65 quad id, 66 flags, 69 base sequence, byte 140
/// sub-version, byte 141 version). Blocks are ushort arrays of 16 or 64 words.
/// </summary>
public static class QuadBuilder
{
    public const int QuadLength = 142;
    public const int LeaderLength = 4;
    public const int TrailerLength = 2;
    public const string SessionKey = "session";
    public const string DataSource = "source";
    public static readonly DateTimeOffset Epoch = new(2024, 1, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// A quad of one 64-word block, or of four 16-word blocks. drop sets flag bit 1, version 0 marks
    /// a quad to skip, bit 0 of subVersion becomes bit 4 of the frequency codes.
    /// </summary>
    public static byte[] Quad(ushort[][] blocks, ushort baseSequence = 2, bool drop = false, byte version = 1, byte subVersion = 0, uint quadId = 0x00010002)
    {
        var words = new ushort[71];
        var oneBlock = blocks.Length == 1;
        for (var i = 0; i < blocks.Length; i++) blocks[i].CopyTo(words, i * (oneBlock ? 64 : 16));
        words[64] = (ushort)(quadId >> 16);
        words[65] = (ushort)quadId;
        words[66] = (ushort)((oneBlock ? 1 : 0) | (drop ? 2 : 0));
        words[69] = baseSequence;
        var bytes = new byte[QuadLength];
        for (var i = 0; i < words.Length; i++) BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(i * 2), words[i]);
        bytes[140] = subVersion;
        bytes[141] = version;
        return bytes;
    }

    /// <summary>
    /// A telemetry block: word 0 as given, block format (type in bits 4-7, delta bits 0-3, logged
    /// count in the high byte), delta bits 35-20 and 19-4, then the data words.
    /// </summary>
    public static ushort[] Telemetry(int length, ushort firstWord, TelemetryPacketType type, ulong deltaSequence, byte loggedCount = 0, params ushort[] data)
    {
        var block = new ushort[length];
        block[0] = firstWord;
        block[1] = (ushort)((loggedCount << 8) | ((int)type << 4) | (int)(deltaSequence & 0xF));
        block[2] = (ushort)(deltaSequence >> 20);
        block[3] = (ushort)(deltaSequence >> 4);
        data.CopyTo(block, 4);
        return block;
    }

    /// <summary>The first word of a periodic or low-rate block: parameter id and the low four bits of the frequency code.</summary>
    public static ushort PeriodicId(ushort paramId, FrequencyCode code) => (ushort)((paramId << 4) | ((int)code & 0xF));

    /// <summary>The first word of a synchro block: parameter id and the active flag in bits 0-3.</summary>
    public static ushort SynchroId(ushort paramId, bool active) => (ushort)((paramId << 4) | (active ? 1 : 0));

    /// <summary>A quad of one 64-word periodic block; the sub-version carries bit 4 of the code.</summary>
    public static byte[] PeriodicQuad(ushort paramId, FrequencyCode code, ulong deltaSequence, ushort baseSequence = 2, params ushort[] data) =>
        Quad([Telemetry(64, PeriodicId(paramId, code), TelemetryPacketType.SixtyWordWideBand, deltaSequence, 0, data)], baseSequence,
            subVersion: (byte)((int)code >> 4));

    /// <summary>
    /// A stats block (0xFFE): lap number, trigger source, lap timestamp (48 bits), configuration
    /// source, and the configuration id as a double word in words 7-8.
    /// </summary>
    public static ushort[] StatsBlock(int length, uint configId, ushort lapNumber = 0, LapTriggerSourceType trigger = LapTriggerSourceType.Default, ulong lapTimestamp = 0, ushort configSource = 0)
    {
        var block = new ushort[length];
        block[0] = 0xFFE0;
        block[1] = lapNumber;
        block[2] = (ushort)trigger;
        block[3] = (ushort)(lapTimestamp >> 32);
        block[4] = (ushort)(lapTimestamp >> 16);
        block[5] = (ushort)lapTimestamp;
        block[6] = configSource;
        block[7] = (ushort)(configId >> 16);
        block[8] = (ushort)configId;
        return block;
    }

    public static byte[] StatsQuad(uint configId, ushort lapNumber = 0, LapTriggerSourceType trigger = LapTriggerSourceType.Default, ulong lapTimestamp = 0) =>
        Quad([StatsBlock(64, configId, lapNumber, trigger, lapTimestamp)]);

    /// <summary>A special function block (0xFFF) whose data type sits in the high byte of word 15.</summary>
    public static ushort[] SpecialFunctionBlock(int length, StandardSpecialFunctionDataType type)
    {
        var block = new ushort[length];
        block[0] = 0xFFF0;
        block[15] = (ushort)((int)type << 8);
        return block;
    }

    /// <summary>A PGV id block: checksum words 1-8 (read as unpadded hex), application id word 9, PGV id word 10.</summary>
    public static ushort[] PgvIdBlock(int length, ushort applicationId, ushort pgvId, params ushort[] checksum)
    {
        var block = SpecialFunctionBlock(length, StandardSpecialFunctionDataType.PgvId);
        checksum.CopyTo(block, 1);
        block[9] = applicationId;
        block[10] = pgvId;
        return block;
    }

    public static byte[] PgvIdQuad(ushort applicationId, ushort pgvId, params ushort[] checksum) => Quad([PgvIdBlock(64, applicationId, pgvId, checksum)]);

    /// <summary>An event block: two events, each a 48-bit sequence number, an event id and three data words.</summary>
    public static ushort[] EventBlock(int length, (ulong sequence, ushort eventId, ushort[] data) first, (ulong sequence, ushort eventId, ushort[] data) second)
    {
        var block = SpecialFunctionBlock(length, StandardSpecialFunctionDataType.Event);
        foreach (var (at, e) in new[] { (1, first), (8, second) })
        {
            block[at] = (ushort)(e.sequence >> 32);
            block[at + 1] = (ushort)(e.sequence >> 16);
            block[at + 2] = (ushort)e.sequence;
            block[at + 3] = e.eventId;
            e.data.CopyTo(block, at + 4);
        }
        return block;
    }

    public static byte[] EventQuad((ulong sequence, ushort eventId, ushort[] data) first, (ulong sequence, ushort eventId, ushort[] data) second) =>
        Quad([EventBlock(64, first, second)]);

    /// <summary>A RetranQuadEx buffer of one package: a 4-byte leader, the quads, a 2-byte trailer.</summary>
    public static DataBuffer Wrap(params byte[][] quads)
    {
        var buffer = Marker(RecordDataType.RetranQuadEx);
        buffer.PackageLeaderLength = LeaderLength;
        buffer.PackageTrailerLength = TrailerLength;
        buffer.PackageDataLength = quads.Length * QuadLength;
        buffer.NumPackageStructs = 1;
        buffer.Buffer = new byte[LeaderLength + buffer.PackageDataLength + TrailerLength];
        for (var i = 0; i < quads.Length; i++) quads[i].CopyTo(buffer.Buffer, LeaderLength + i * QuadLength);
        buffer.TotalDataLength = buffer.Buffer.Length;
        return buffer;
    }

    public static DataBuffer StartOfSession() => Marker(RecordDataType.StartOfSession);

    public static DataBuffer EndOfSession() => Marker(RecordDataType.EndOfSession);

    /// <summary>A coverage cursor buffer: the cursor time in its first eight bytes.</summary>
    public static DataBuffer CoverageCursor(ulong time)
    {
        var buffer = Marker(RecordDataType.CoverageCursor);
        buffer.Buffer = BitConverter.GetBytes(time);
        return buffer;
    }

    private static DataBuffer Marker(RecordDataType type) => new()
    {
        RecordDataType = type,
        SessionKey = SessionKey,
        DataSource = DataSource,
        TimestampEpoch = Epoch,
        PackageId = 1
    };
}
