namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;

public static class BroadcastConfigValidator
{
    /// <summary>
    /// Returns every error found, empty when the configuration is valid.
    /// </summary>
    public static IReadOnlyList<string> Validate(BroadcastConfig config)
    {
        var errors = new List<string>();
        CheckPort(errors, "FeedPort", config.FeedPort);
        CheckPort(errors, "MetricsPort", config.MetricsPort);
        // Both ports are listened on, so equal values would clash; this is reported even when both
        // are out of range.
        if (config.FeedPort == config.MetricsPort)
        {
            errors.Add("FeedPort and MetricsPort must differ.");
        }

        if (config.Wal is null)
        {
            errors.Add("Wal is required.");
        }
        else
        {
            if (string.IsNullOrWhiteSpace(config.Wal.Directory)) errors.Add("Wal.Directory is required.");
            if (config.Wal.SegmentRollBytes <= 0) errors.Add("Wal.SegmentRollBytes must be greater than 0.");
            if (config.Wal.OffsetFlushIntervalMs <= 0) errors.Add("Wal.OffsetFlushIntervalMs must be greater than 0.");
            if (config.Wal.CompactionEnabled && config.Wal.CompactionIntervalMs <= 0)
            {
                errors.Add("Wal.CompactionIntervalMs must be greater than 0 when compaction is enabled.");
            }
        }

        // A null Targets counts as no targets, which is valid.
        var targets = config.Targets?.All.ToList() ?? new List<DownstreamTargetConfig>();
        foreach (var target in targets)
        {
            // Messages use EffectiveName, so an unnamed target is reported by its address-based
            // name.
            var name = target.EffectiveName;
            if (target.QueueCapacity <= 0) errors.Add($"Target '{name}': QueueCapacity must be greater than 0.");
            if (target.Retry is null)
            {
                errors.Add($"Target '{name}': Retry is required.");
            }
            else if (target.Retry.InitialDelayMs < 0 || target.Retry.JitterMs < 0 || target.Retry.MaxDelayMs < target.Retry.InitialDelayMs)
            {
                errors.Add($"Target '{name}': Retry needs InitialDelayMs and JitterMs of 0 or more and MaxDelayMs of at least InitialDelayMs.");
            }

            // Only each kind's own required fields are checked; a broker's Domain may stay empty.
            switch (target)
            {
                case BridgeDownstreamTargetConfig bridge:
                    if (string.IsNullOrWhiteSpace(bridge.Host)) errors.Add($"Target '{name}': Host is required.");
                    CheckPort(errors, $"Target '{name}': Port", bridge.Port);
                    break;
                case BrokerDownstreamTargetConfig broker:
                    if (string.IsNullOrWhiteSpace(broker.BrokerUrl)) errors.Add($"Target '{name}': BrokerUrl is required.");
                    if (string.IsNullOrWhiteSpace(broker.Stream)) errors.Add($"Target '{name}': Stream is required.");
                    break;
            }
        }

        // Target names key the offsets and the metrics, so two targets may not share one.
        foreach (var duplicate in targets.GroupBy(target => target.EffectiveName).Where(group => group.Count() > 1))
        {
            // Grouping compares names case-sensitively, so names that differ only in case are not
            // duplicates.
            errors.Add($"Target name '{duplicate.Key}' is used more than once.");
        }

        return errors;
    }

    private static void CheckPort(List<string> errors, string name, int port)
    {
        // 0 is rejected too, so no port is left for the system to choose.
        if (port is < 1 or > 65535)
        {
            errors.Add($"{name} must be between 1 and 65535.");
        }
    }
}
