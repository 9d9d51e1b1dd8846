/*
 * Immutable page of results with a total count, the current page number and an item count;
 * JsonConstructor lets System.Text.Json deserialize it through the constructor even though its
 * properties are get-only.
 */
using System.Text.Json.Serialization;
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

public class PageSet<T>
{
    [JsonConstructor]
    public PageSet(long totalCount, int currentPage, int count, IReadOnlyList<T> data)
    {
        TotalCount = totalCount;
        CurrentPage = currentPage;
        Count = count;
        Data = data;
    }

    [JsonPropertyName("totalCount")] public long TotalCount { get; }
    [JsonPropertyName("currentPage")] public int CurrentPage { get; }
    [JsonPropertyName("count")] public int Count { get; }
    [JsonPropertyName("data")] public IReadOnlyList<T> Data { get; }
}
