namespace MELRONIX.DataPlatforms.Abstractions;

public interface IInMemoryRepository<TKey, TValue>
    where TKey : notnull
{
    /// <summary>
    /// Returns null (the default) when the key is absent.
    /// </summary>
    TValue? Get(TKey key);

    TValue AddOrUpdate(TKey key, TValue value);

    bool Remove(TKey key);

    void RemoveAllMatchingKeys(Func<TKey, bool> predicate);
}
