namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// The wait between a target's attempts: from the initial delay up to the maximum, plus jitter.
/// </summary>
public sealed class RetryPolicy
{
    public RetryPolicy(int initialDelayMs, int maxDelayMs, int jitterMs)
    {
        InitialDelayMs = initialDelayMs;
        MaxDelayMs = maxDelayMs;
        JitterMs = jitterMs;
    }

    public int InitialDelayMs { get; }

    public int MaxDelayMs { get; }

    public int JitterMs { get; }

    /// <summary>
    /// The wait before the given retry (0 for the first): the initial delay doubled for each retry
    /// before it, at most the maximum, plus up to JitterMs at random.
    /// </summary>
    public TimeSpan GetDelay(int attempt)
    {
        var delayMs = Math.Min(InitialDelayMs * Math.Pow(2, attempt), MaxDelayMs);
        return TimeSpan.FromMilliseconds(delayMs + Random.Shared.Next(JitterMs + 1));
    }
}
