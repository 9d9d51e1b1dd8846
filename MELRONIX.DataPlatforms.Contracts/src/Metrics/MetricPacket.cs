using System.Collections.Generic;
using System.Runtime.InteropServices;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.Metrics;

/// <summary>
/// Represents a metrics packet that captures activity details and events with timestamps.
/// Designed for binary serialization and interop with native environments.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[MessagePackObject(false)]
public struct MetricPacket
{
    /// <summary>
    /// Pack = 1 and the MessagePack keys together fix the layout; do not reorder the fields.
    /// </summary>
    [Key(0)]
    public ulong MessageId;

    [Key(1)]
    public ulong CorrelationId;

    [Key(2)]
    public int StepNumber;

    /// <summary>
    /// The start and end times are stored as ticks; the duration is EndTimestampTicks -
    /// TimestampTicks.
    /// </summary>
    [Key(3)]
    public long TimestampTicks;

    [Key(4)]
    public long EndTimestampTicks;

    /// <summary>
    /// This string and the dictionary below are reference fields, so the struct is not blittable.
    /// </summary>
    [Key(5)]
    public string ActivityName;

    [Key(6)]
    public Dictionary<string, string> Tags;

    [Key(7)]
    public ActivityStatus Status;

    [Key(8)]
    public MetricLevel Level;
}
