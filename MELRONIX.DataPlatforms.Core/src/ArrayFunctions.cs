using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core;

public class ArrayFunctions<T> : IArrayFunctions<T>
{
    public bool IsEmpty(T[] sourceArray) => sourceArray.Length == 0;

    /// <summary>
    /// Range and span slicing copy the items and throw on an out-of-range count, where LINQ would
    /// clamp.
    /// </summary>
    public T[] Skip(T[] sourceArr, int skip) => sourceArr[skip..];

    public T[] SkipTake(T[] sourceArr, int skip, int take) => sourceArr.AsSpan(skip, take).ToArray();

    public T[] Take(T[] sourceArr, int take) => sourceArr[..take];

    public T[] TakeLast(T[] sourceArr, int take) => sourceArr[^take..];
}
