/*
 * Sends each item to one lane chosen by its key's hash modulo the lane count; the sign is dropped
 * after the modulo, so hash -7 with 3 lanes gives lane 1.
 */
using MELRONIX.DataPlatforms.Abstractions;
using System;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{
    public class ConsistentHashStrategy<T> : IRoutingStrategy<T>
    {
        private readonly Func<T, object> keySelector;
        public ConsistentHashStrategy(Func<T, object> keySelector) => this.keySelector = keySelector;
        public RoutingResult SelectLanes(T item, int laneCount) => RoutingResult.Single(Math.Abs(keySelector(item).GetHashCode() % laneCount));
    }
}
