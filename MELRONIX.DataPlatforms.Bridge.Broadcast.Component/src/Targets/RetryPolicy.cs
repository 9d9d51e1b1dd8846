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
}
