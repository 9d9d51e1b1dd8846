/*
 * Keeps a running minimum and maximum of ulong timestamps for each session key, so callers can
 * later ask for the earliest and latest value seen for that session. Track first reduces a batch
 * to a local min and max without locking, then merges that pair into the session's entry under a
 * lock held per session, so callers working on different sessions don't block each other. GetMin
 * and GetMax return null for a key that was never tracked or has been cleared, and Clear and
 * ClearAll drop entries so tracking for those keys starts again from empty.
 */
using System.Collections.Concurrent;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal sealed class MinMaxNanoSecSinceEpochTracker : IMinMaxNanoSecSinceEpochTracker
{
    /// <summary>
    /// Null Min or Max means nothing has been merged yet; Lock guards both values, so a reader
    /// never sees one updated without the other.
    /// </summary>
    private sealed class SessionData
    {
        public ulong? Min { get; set; }
        public ulong? Max { get; set; }
        public object Lock { get; } = new();
    }

    private readonly ConcurrentDictionary<string, SessionData> sessions = new();

    public void Track(string sessionKey, IReadOnlyList<ulong> timestamps)
    {
        if (string.IsNullOrWhiteSpace(sessionKey))
            throw new ArgumentException("Session key cannot be null or whitespace.", nameof(sessionKey));

        // An empty batch returns before GetOrAdd, so it neither creates an entry nor changes a
        // stored min or max.
        if(timestamps.Count == 0)
        {
            return;
        }
        else
        {
            ulong minLocal = timestamps[0];
            ulong maxLocal = timestamps[0];

            // Example: the batch [5, 2, 9] starts both values at 5, then min drops to 2 and max
            // rises to 9; merging that into a stored range of 3..7 gives 2..9.
            for (var i = 1; i < timestamps.Count; i++)
            {
                var t = timestamps[i];
                if (t < minLocal) minLocal = t;
                if (t > maxLocal) maxLocal = t;
            }

            var data = sessions.GetOrAdd(sessionKey, _ => new SessionData());

            lock (data.Lock)
            {
                if (!data.Min.HasValue || minLocal < data.Min.Value)
                    data.Min = minLocal;
                if (!data.Max.HasValue || maxLocal > data.Max.Value)
                    data.Max = maxLocal;
            }
        }
    }

    /// <summary>
    /// A single timestamp goes through the batch path as a one-element array.
    /// </summary>
    public void Track(string sessionKey, ulong timestamp) => Track(sessionKey, new[] { timestamp });

    public ulong? GetMin(string sessionKey)
    {
        if (string.IsNullOrWhiteSpace(sessionKey))
            throw new ArgumentException("Session key cannot be null or whitespace.", nameof(sessionKey));

        if (sessions.TryGetValue(sessionKey, out var data))
        {
            lock (data.Lock)
                return data.Min;
        }
        return null;
    }

    public ulong? GetMax(string sessionKey)
    {
        if (string.IsNullOrWhiteSpace(sessionKey))
            throw new ArgumentException("Session key cannot be null or whitespace.", nameof(sessionKey));

        if (sessions.TryGetValue(sessionKey, out var data))
        {
            lock (data.Lock)
                return data.Max;
        }
        return null;
    }

    public void Clear(string sessionKey)
    {
        if (string.IsNullOrWhiteSpace(sessionKey))
            throw new ArgumentException("Session key cannot be null or whitespace.", nameof(sessionKey));

        // The removed value is not used, hence the use of discard _
        sessions.TryRemove(sessionKey, out _);
    }
    
    public void ClearAll()
    {
        sessions.Clear();
    }
}
