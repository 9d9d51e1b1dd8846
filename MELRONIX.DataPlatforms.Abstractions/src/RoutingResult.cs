namespace MELRONIX.DataPlatforms.Abstractions;

/// <summary>
/// Represents the target lanes for routing an item.
/// Zero allocations - uses value type range representation.
/// </summary>
public readonly struct RoutingResult
{
    /// <summary>
    /// Start index of target lanes.
    /// </summary>
    public readonly int Start;

    /// <summary>
    /// End index of target lanes (exclusive).
    /// </summary>
    public readonly int End;

    /// <summary>
    /// Start is inclusive and End exclusive, so End - Start is the lane count: Single(3) gives [3,
    /// 4), one lane. No check is made, so Broadcast(0) yields an empty range and
    /// Single(int.MaxValue) overflows End to int.MinValue.
    /// </summary>
    private RoutingResult(int start, int end)
    {
        // The struct is readonly, so the constructor is the only place these fields can be set.
        Start = start;
        End = end;
    }

    /// <summary>
    /// Route to a single lane.
    /// </summary>
    /// <param name="index">The target lane index.</param>
    /// <returns>A routing result targeting the specified lane.</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static RoutingResult Single(int index) => new(index, index + 1);

    /// <summary>
    /// Route to all lanes (broadcast).
    /// </summary>
    /// <param name="laneCount">The total number of available lanes.</param>
    /// <returns>A routing result targeting all lanes.</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static RoutingResult Broadcast(int laneCount) => new(0, laneCount);
}
