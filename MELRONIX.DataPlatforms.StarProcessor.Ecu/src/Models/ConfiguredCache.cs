using System;
using System.Collections.Concurrent;
using System.Linq;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// The cache will only keep weak references to the instances stored and will
    /// remove the entries from the cache when garbage collected.
    /// </summary>
    public class ConfiguredCache : IConfiguredCache
    {
        private readonly ConcurrentDictionary<string, WeakReference<IConfigured>> cache = new ConcurrentDictionary<string, WeakReference<IConfigured>>();

        /// <summary>
        /// Milliseconds, compared against Environment.TickCount, so a timed sweep runs at most once
        /// every 30 seconds.
        /// </summary>
        private const long CollectInterval = 30000;

        /// <summary>
        /// Not guarded by a lock; concurrent callers may both see the interval as expired and sweep
        /// twice, which only repeats the removals.
        /// </summary>
        private long lastSweep = Environment.TickCount;

        public IConfigured LastView { get; set; }

        public static ConfiguredCache Default { get; } = new ConfiguredCache();

        /// <summary>
        /// Add an instance to the cache.
        /// An existing instance with the same ID will be updated.
        /// </summary>
        /// <returns>Either the instance added or the Value of an existing corresponding to the ID</returns>
        public IConfigured Add(string identifier, IConfigured configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException( nameof(configuration));
            }

            if (identifier == null)
            {
                throw new ArgumentNullException( nameof(identifier));
            }

            SweepCache(false);

            return cache.AddOrUpdate(
                identifier
                ,
                id => new WeakReference<IConfigured>(configuration)
                ,
                (id, existing) =>
                {
                    // Rebinds an existing entry only when its target has been collected; a live
                    // existing target is kept and returned in place of the new configuration.
                    while (!existing.TryGetTarget(out _))
                    {
                        existing.SetTarget(configuration);
                    }
                    return existing;
                }).TryGetTarget(
                out var value)
                       ? value
                       : configuration;
        }

        /// <summary>
        /// Find by ID
        /// </summary>
        /// <param name="identifier">The Configuration identifier</param>
        /// <returns>Null when not found else the item object</returns>
        public IConfigured Find(string identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException( nameof(identifier));
            }

            IConfigured result = null;
            if (cache.TryGetValue(identifier, out var reference))
            {
                if (reference.TryGetTarget(out var item))
                {
                    result = item;
                }
                else
                {
                    // A dead entry found during lookup is dropped at once instead of waiting for
                    // the next sweep.
                    cache.TryRemove(identifier, out reference);
                }
            }

            SweepCache(false);
            return result;
        }

        /// <summary>
        /// Force a full sweep of the cache
        /// </summary>
        public void SweepCache()
        {
            SweepCache( true);
        }

        private void SweepCache(bool force)
        {
            var now = Environment.TickCount;
            // Subtracting the tick values keeps the check correct when Environment.TickCount wraps
            // past int.MaxValue, since the difference still comes out as the elapsed time.
            if (force || unchecked(now - (int)lastSweep) >= CollectInterval)
            {
                lastSweep = now;

                // Takes a snapshot of the keys so entries can be removed while iterating.
                foreach (var key in cache.Keys.ToList())
                {
                    if (cache.TryGetValue(key, out var reference) && !reference.TryGetTarget(out _))
                    {
                        cache.TryRemove(key, out reference);
                    }
                }
            }
        }
    }
}
