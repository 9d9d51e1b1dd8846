using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

/// <summary>
/// A write-ahead log in segment files named after the first GSN they hold. A record is framed as
/// its body length (int32) and the body: GSN (int64), type, offload flag, session key and payload.
/// A segment is rolled once it reaches the roll size; a record torn by a crash is cut off at open.
/// </summary>
public sealed class SegmentedWriteAheadLog : IWriteAheadLog
{
    private const string Extension = ".wal";
    private readonly object sync = new();
    private readonly string directory;
    private readonly bool fsyncOnFlush;
    private readonly long segmentRollBytes;
    private readonly ILogger logger;
    private readonly List<long> segments = new();
    private FileStream? current;
    private long currentSize;
    private long headGsn;

    public SegmentedWriteAheadLog(string directory, bool fsyncOnFlush, long segmentRollBytes, ILogger logger)
    {
        this.directory = Path.GetFullPath(directory);
        this.fsyncOnFlush = fsyncOnFlush;
        this.segmentRollBytes = segmentRollBytes;
        this.logger = logger;
        Directory.CreateDirectory(this.directory);
        // Files whose names don't parse are ignored; sorted by GSN, so segments[0] is the tail and
        // segments[^1] the segment appended to.
        segments.AddRange(Directory.GetFiles(this.directory, "*" + Extension)
            .Select(file => long.TryParse(Path.GetFileNameWithoutExtension(file), out var first) ? first : -1)
            .Where(first => first >= 0)
            .Order());
        // Sets headGsn from the last whole record; with no segments the head stays 0 and the first
        // Append rolls a new segment.
        OpenLastSegment();
        logger.Info($"Write-ahead log {this.directory} opened: {segments.Count} segment(s), tail {TailGsn}, head {headGsn}.");
    }

    public long HeadGsn
    {
        get { lock (sync) return headGsn; }
    }

    public long TailGsn
    {
        // The first GSN of the oldest segment, even when some of its records are below a target's
        // cursor.
        get { lock (sync) return segments.Count == 0 ? 0 : segments[0]; }
    }

    public void Append(WalRecord record)
    {
        // Encoded outside the lock to keep the lock short.
        var frame = Encode(record);
        lock (sync)
        {
            // Only a repeated or lower GSN is refused; a jump past head + 1 is accepted.
            if (record.Gsn <= headGsn)
            {
                throw new InvalidOperationException($"GSN {record.Gsn} is not above the log head {headGsn}.");
            }

            // Checked before the write, so a segment can pass the roll size by one frame; the new
            // segment is named after this record's GSN.
            if (current is null || currentSize >= segmentRollBytes)
            {
                Roll(record.Gsn);
            }

            current!.Write(frame);
            currentSize += frame.Length;
            headGsn = record.Gsn;
        }
    }

    public void Flush()
    {
        lock (sync)
        {
            // Flush(true) writes through to disk; false only empties the stream's buffer into the
            // OS.
            current?.Flush(fsyncOnFlush);
        }
    }

    public IEnumerable<WalRecord> ReadFrom(long gsn)
    {
        long[] snapshot;
        long head;
        lock (sync)
        {
            // Pushes buffered bytes to the file so the reading streams see every record up to the
            // head.
            current?.Flush(false);
            snapshot = segments.ToArray();
            // Snapshot taken under the lock and read without it; records appended later lie past
            // head and end the read.
            head = headGsn;
        }

        for (var index = 0; index < snapshot.Length; index++)
        {
            // A segment is skipped when the next one starts at or below gsn, since all its records
            // are lower. E.g. with segments 1, 100 and 200, gsn 150 starts at segment 100.
            if (index + 1 < snapshot.Length && snapshot[index + 1] <= gsn)
            {
                continue;
            }

            foreach (var (record, _) in ReadSegment(SegmentPath(snapshot[index])))
            {
                // Written after the call began, so reading stops here.
                if (record.Gsn > head)
                {
                    yield break;
                }

                if (record.Gsn >= gsn)
                {
                    yield return record;
                }
            }
        }
    }

    public int TruncateBefore(long gsn)
    {
        lock (sync)
        {
            var dropped = 0;
            // A segment holds GSNs below the next segment's first, so it goes only when that next
            // one starts at or below gsn; the last segment always stays. E.g. segments 1, 100 and
            // 200 with gsn 150 drop only segment 1.
            while (segments.Count > 1 && segments[1] <= gsn)
            {
                // Readers open segments sharing Delete, so a read in progress keeps its stream.
                File.Delete(SegmentPath(segments[0]));
                segments.RemoveAt(0);
                dropped++;
            }

            if (dropped > 0)
            {
                logger.Info($"Write-ahead log {directory}: {dropped} segment(s) below GSN {gsn} dropped, tail now {segments[0]}.");
            }

            return dropped;
        }
    }

    public void Dispose()
    {
        lock (sync)
        {
            current?.Flush(fsyncOnFlush);
            current?.Dispose();
            current = null;
        }
    }

    private void OpenLastSegment()
    {
        // Loops because removing an empty last segment makes the one before it the last.
        while (segments.Count > 0)
        {
            var path = SegmentPath(segments[^1]);
            long end = 0;
            foreach (var (record, recordEnd) in ReadSegment(path))
            {
                headGsn = record.Gsn;
                end = recordEnd;
            }

            // Not even the first record is whole.
            if (end == 0)
            {
                logger.Warning($"Write-ahead log segment {path} holds no whole record and is removed.");
                File.Delete(path);
                segments.RemoveAt(segments.Count - 1);
                continue;
            }

            // Opened without truncation, so the whole records stay and appends follow them.
            current = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            if (current.Length > end)
            {
                logger.Warning($"Write-ahead log segment {path}: torn record after GSN {headGsn} cut off.");
                // The next append follows the last whole record instead of the torn bytes.
                current.SetLength(end);
            }

            current.Seek(end, SeekOrigin.Begin);
            currentSize = end;
            return;
        }
    }

    private void Roll(long firstGsn)
    {
        if (current is not null)
        {
            current.Flush(fsyncOnFlush);
            current.Dispose();
            logger.Debug($"Write-ahead log {directory}: segment rolled at {currentSize} bytes.");
        }

        // CreateNew throws if a segment for this GSN already exists instead of overwriting it.
        current = new FileStream(SegmentPath(firstGsn), FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
        currentSize = 0;
        segments.Add(firstGsn);
    }

    /// <summary>
    /// Zero-padded to 20 digits so names sort in GSN order; e.g. GSN 42 gives
    /// 00000000000000000042.wal.
    /// </summary>
    private string SegmentPath(long firstGsn) => Path.Combine(directory, firstGsn.ToString("D20") + Extension);

    private static byte[] Encode(WalRecord record)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        // Placeholder for the body length, filled in once the body size is known.
        writer.Write(0);
        writer.Write(record.Gsn);
        writer.Write((byte)record.Type);
        writer.Write(record.Offload);
        // BinaryWriter prefixes the string with its 7-bit-encoded length, which ReadString reads
        // back.
        writer.Write(record.SessionKey);
        writer.Write(record.Payload.Length);
        writer.Write(record.Payload);
        writer.Flush();
        var frame = stream.ToArray();
        // The length leaves out its own 4 bytes; e.g. a 30-byte frame stores 26.
        BitConverter.TryWriteBytes(frame.AsSpan(0, 4), frame.Length - 4);
        return frame;
    }

    /// <summary>
    /// The whole records of a segment with the offset each ends at; stops at a torn record and
    /// yields nothing for a segment that compaction has already removed.
    /// </summary>
    private static IEnumerable<(WalRecord Record, long End)> ReadSegment(string path)
    {
        FileStream stream;
        try
        {
            stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }
        catch (FileNotFoundException)
        {
            // Compaction may delete a segment between ReadFrom's snapshot and this open.
            yield break;
        }

        using (stream)
        using (var reader = new BinaryReader(stream))
        {
            while (stream.Length - stream.Position >= 4)
            {
                var length = reader.ReadInt32();
                // A zero or negative length, or fewer bytes left than it claims, marks a torn or
                // unwritten tail; reading stops there.
                if (length <= 0 || stream.Length - stream.Position < length)
                {
                    yield break;
                }

                var body = new BinaryReader(new MemoryStream(reader.ReadBytes(length)));
                var gsn = body.ReadInt64();
                var type = (FeedMessageType)body.ReadByte();
                var offload = body.ReadBoolean();
                var sessionKey = body.ReadString();
                var payload = body.ReadBytes(body.ReadInt32());
                // stream.Position is where this record ends; OpenLastSegment cuts the file there
                // when what follows is torn.
                yield return (new WalRecord(gsn, type, sessionKey, offload, payload), stream.Position);
            }
        }
    }
}
