/*
 * Chooses lanes from an ordered list of override rules, with a wrapped default strategy as
 * fallback. The first rule whose condition matches the item is given the lane count and returns
 * the range. The default is consulted only when no rule matches.
 */
using MELRONIX.DataPlatforms.Abstractions;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{
    public class HybridLifecycleStrategy<T> : IRoutingStrategy<T>
    {
        private readonly IRoutingStrategy<T> defaultStrategy;
        private readonly List<(Func<T, bool> Condition, Func<int, RoutingResult> ActionResult)> routingRules;

        public HybridLifecycleStrategy(IRoutingStrategy<T> defaultStrategy)
        {
            this.defaultStrategy = defaultStrategy;
            routingRules = new List<(Func<T, bool>, Func<int, RoutingResult>)>();
        }

        public RoutingResult SelectLanes(T item, int laneCount)
        {
            foreach (var rule in routingRules)
            {
                if (rule.Condition(item))
                {
                    return rule.ActionResult(laneCount);
                }
            }
            return defaultStrategy.SelectLanes(item, laneCount);
        }

        /// <summary>
        /// Rules keep the order they were added in, so an earlier rule wins when several match; the
        /// builder is returned for chaining.
        /// </summary>
        public HybridLifecycleStrategy<T> AddRule(Func<T, bool> condition, Func<int, RoutingResult> action)
        {
            routingRules.Add((condition, action));
            return this;
        }
    }
}
