/*
 * Wrappers over Span slicing that return views of the same memory; out-of-range counts throw
 * ArgumentOutOfRangeException.
 */
using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core;

public class SpanFunctions<T> : ISpanFunctions<T>
{
    public bool IsEmpty(Span<T> sourceArray)
    {
        return sourceArray.IsEmpty;
    }

    public Span<T> Skip(Span<T> sourceArr, int skip)
    {
        return sourceArr[skip..];
    }

    public Span<T> SkipTake(Span<T> sourceArr, int skip, int take)
    {
        return sourceArr.Slice(skip, take);
    }

    public Span<T> Take(Span<T> sourceArr, int take)
    {
        return sourceArr[..take];
    }

    public Span<T> TakeLast(Span<T> sourceArr, int take)
    {
        // For length 5 and take 2, start is 3 and the result holds the last two elements; take
        // above the length makes start negative and Slice throws.
        var start = sourceArr.Length - take;
        return sourceArr.Slice(start, take);
    }
}
