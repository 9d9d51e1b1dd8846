using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Keeps, per session, the streams written to and the number of packets written on each.
/// </summary>
internal sealed class StreamRepository : IStreamRepository
{
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, ulong>> sessions = new();

    /// <summary>
    /// Returns false if the session already has this stream; its existing counter is left as it is.
    /// </summary>
    public bool Add(string sessionKey, string stream) => StreamsOf(sessionKey).TryAdd(stream, 0);

    public IReadOnlyList<string> GetAll(string sessionKey) =>
        sessions.TryGetValue(sessionKey, out var streams) ? streams.Keys.ToList() : Empty<string>.List;

    public void Clear(string sessionKey) => sessions.TryRemove(sessionKey, out _);

    /// <summary>
    /// A stream first seen here starts at 1 and is then listed by GetAll, even without Add.
    /// </summary>
    public void IncrementStreamCounter(string sessionKey, string stream) =>
        StreamsOf(sessionKey).AddOrUpdate(stream, 1, (_, counter) => counter + 1);

    /// <summary>
    /// An unknown session or stream reads as 0, and no entry is created.
    /// </summary>
    public ulong GetStreamCounter(string sessionKey, string stream) =>
        sessions.TryGetValue(sessionKey, out var streams) ? streams.GetValueOrDefault(stream) : 0;

    private ConcurrentDictionary<string, ulong> StreamsOf(string sessionKey) => sessions.GetOrAdd(sessionKey, _ => new());
}
