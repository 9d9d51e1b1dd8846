/*
 * Records message-validator events in Prometheus counters. Each method picks one shared static
 * counter from MetricsProvider, binds its label values in the order that counter declared its
 * label names, and adds value, which defaults to 1. The class holds no state of its own.
 */
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using static MELRONIX.DataPlatforms.MessageValidator.PrometheusMetrics.MetricsProvider;

namespace MELRONIX.DataPlatforms.MessageValidator.PrometheusMetrics;

public class MessageValidatorMetricUpdater : IMessageValidatorMetricUpdater
{
    /// <summary>
    /// Label values are positional: session, dataSource and type must stay in the counter's label
    /// order, and the retry methods append retryTimes and reason the same way.
    /// </summary>
    public void IncDiscardMessageCount(string session, string dataSource, string type, double value = 1)
    {
        DiscardMessageCounter
            .WithLabels(session, dataSource, type)
            .Inc(value);
    }

    public void IncPurgedMessageCount(string session, string dataSource, string type, string retryTimes, double value = 1)
    {
        PurgedMessageCounter
            .WithLabels(session, dataSource, type, retryTimes)
            .Inc(value);
    }

    public void IncRetryBufferedOutgoingCount(string session, string dataSource, string type, string retryTimes, string reason, double value = 1)
    {
        RetryBufferOutgoingCounter
            .WithLabels(session, dataSource, type, retryTimes, reason)
            .Inc(value);
    }

    public void IncRetryBufferIncomeCount(string session, string dataSource, string type, string retryTimes, string reason, double value = 1)
    {
        RetryBufferIncomingCounter
            .WithLabels(session, dataSource, type, retryTimes, reason)
            .Inc(value);
    }
}
