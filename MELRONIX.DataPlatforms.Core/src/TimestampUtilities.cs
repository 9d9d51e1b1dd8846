using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core;

public sealed class TimestampUtilities : ITimestampUtilities
{
    private const ulong NanosecondsPerTick = 100;

    /// <summary>
    /// A timestamp in nanoseconds counted from the base epoch becomes nanoseconds since the Unix epoch.
    /// </summary>
    public ulong AdjustLocalTimestampToUnixEpochNs(DateTimeOffset timestampBaseEpoch, ulong timestamp) =>
        (ulong)(timestampBaseEpoch.UtcTicks - DateTimeOffset.UnixEpoch.UtcTicks) * NanosecondsPerTick + timestamp;

    public DateTimeOffset GetDateTimeOffsetFromTimeSinceEpoch(ulong timeSinceEpoch) =>
        DateTimeOffset.UnixEpoch.AddTicks((long)(timeSinceEpoch / NanosecondsPerTick));
}
