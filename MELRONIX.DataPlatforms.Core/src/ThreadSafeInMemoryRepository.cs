using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core;

public class ThreadSafeInMemoryRepository<TKey, TValue> : IInMemoryRepository<TKey, TValue>
    where TKey : notnull
{
    private readonly ConcurrentDictionary<TKey, TValue> items = new();

    /// <summary>
    /// A missing key returns default, which cannot be told apart from a stored default value.
    /// </summary>
    public TValue? Get(TKey key) => items.TryGetValue(key, out var value) ? value : default;

    public TValue AddOrUpdate(TKey key, TValue value) => items.AddOrUpdate(key, value, (_, _) => value);

    public bool Remove(TKey key) => items.TryRemove(key, out _);

    public void RemoveAllMatchingKeys(Func<TKey, bool> predicate)
    {
        // Keys is a snapshot, so removing inside the loop does not disturb enumeration, and keys
        // added meanwhile are not checked.
        foreach (var key in items.Keys.Where(predicate))
        {
            items.TryRemove(key, out _);
        }
    }
}
