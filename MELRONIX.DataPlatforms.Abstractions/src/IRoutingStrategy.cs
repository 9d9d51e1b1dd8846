namespace MELRONIX.DataPlatforms.Abstractions;

/// <summary>
/// Strategy for routing items to parallel lanes.
/// Implementations decide which lane(s) each item should be sent to.
/// </summary>
/// <typeparam name="T">Type of items being routed.</typeparam>
public interface IRoutingStrategy<in T>
{
    /// <summary>
    /// Selects target lanes for the given item.
    /// </summary>
    /// <param name="item">The item to route.</param>
    /// <param name="laneCount">Number of available lanes.</param>
    /// <returns>Target lane information.</returns>
    RoutingResult SelectLanes(T item, int laneCount);
}
