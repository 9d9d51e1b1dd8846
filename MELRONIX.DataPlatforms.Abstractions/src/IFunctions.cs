namespace MELRONIX.DataPlatforms.Abstractions;

public interface IArrayFunctions<T>
{
    bool IsEmpty(T[] sourceArray);

    T[] Skip(T[] sourceArr, int skip);

    T[] SkipTake(T[] sourceArr, int skip, int take);

    T[] Take(T[] sourceArr, int take);

    T[] TakeLast(T[] sourceArr, int take);
}

public interface ISpanFunctions<T>
{
    bool IsEmpty(Span<T> sourceArray);

    Span<T> Skip(Span<T> sourceArr, int skip);

    Span<T> SkipTake(Span<T> sourceArr, int skip, int take);

    Span<T> Take(Span<T> sourceArr, int take);

    Span<T> TakeLast(Span<T> sourceArr, int take);
}

/// <summary>
/// Contravariant in the option and covariant in the result, so a factory can stand in where
/// narrower input or wider output is expected.
/// </summary>
public interface IFactory<in TOption, out TResult>
{
    TResult Create(TOption option);
}

public interface IParser<in TIn, out TOut>
{
    TOut Parse(TIn input);
}

public interface IValidator<in T>
{
    IReadOnlyList<string> Validate(T item);
}

/// <summary>
/// Converts between epoch-relative ulong timestamps and Unix-epoch time; the first method takes the
/// base epoch the timestamp counts from.
/// </summary>
public interface ITimestampUtilities
{
    ulong AdjustLocalTimestampToUnixEpochNs(DateTimeOffset timestampBaseEpoch, ulong timestamp);

    DateTimeOffset GetDateTimeOffsetFromTimeSinceEpoch(ulong timeSinceEpoch);
}
