/*
 * Spreads items across lanes in turn using a shared counter that is incremented atomically, so
 * concurrent callers each get a distinct count.
 */
using MELRONIX.DataPlatforms.Abstractions;
using System;
using System.Threading;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{
    public class RoundRobinStrategy<T> : IRoutingStrategy<T>
    {
        private long counter = 0;

        public RoutingResult SelectLanes(T item, int laneCount)
        {
            // The counter is incremented before use, so the first call lands on lane 1; with 3
            // lanes the sequence is 1, 2, 0, 1.
            var counterIncremented = Interlocked.Increment(ref counter);
            var laneIndex = Math.Abs((int)(counterIncremented % laneCount));
            return RoutingResult.Single(laneIndex);
        }
    }
}
