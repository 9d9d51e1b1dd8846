/*
 * Runs the first action whose predicate matches an item, testing rules in the order they were
 * added, and falls back to an optional default when none match.
 */
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{
    public class ConditionSwitchStrategy<T>
    {
        private readonly List<(Func<T, bool> Predicate, Action<T> Action)> rules = [];
        private Action<T> defaultAction = null;

        /// <summary>
        /// Null predicates and actions are rejected here, so Execute never meets a null rule.
        /// </summary>
        public ConditionSwitchStrategy<T> AddRule(Func<T, bool> predicate, Action<T> action)
        {
            rules.Add((predicate ?? throw new ArgumentNullException(nameof(predicate)),
                       action ?? throw new ArgumentNullException(nameof(action))));
            return this;
        }

        public ConditionSwitchStrategy<T> WithDefault(Action<T> action)
        {
            defaultAction = action ?? throw new ArgumentNullException(nameof(action));
            return this;
        }

        public void Execute(T item)
        {
            // For rules x > 10 and x > 5 added in that order, 12 runs only the first action, 7
            // runs the second, and 3 runs the default, or nothing if no default was set.
            foreach (var (predicate, action) in rules)
            {
                if (predicate(item))
                {
                    action(item);
                    return;
                }
            }

            defaultAction?.Invoke(item);
        }
    }
}
