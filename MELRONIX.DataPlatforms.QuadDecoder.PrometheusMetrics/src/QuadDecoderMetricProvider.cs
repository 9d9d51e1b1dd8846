/*
 * Defines four process-wide Prometheus counters for the quad decoder, created and registered once
 * when the class is first used. Each counter has the same two labels, session key then data
 * source. Every distinct pair of those values becomes its own time series, which callers increment
 * through the updater.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.QuadDecoder.PrometheusMetrics;

public static class QuadDecoderMetricProvider
{
    public static Counter NumberOfQuadsProcessed { get; } = Metrics.CreateCounter("quad_decoder_quads_processed_total", "Number of quads processed in quad decoder",new CounterConfiguration()
    {
        LabelNames = new []
        {
            SessionKeyLabel,
            DataSourceLabel
        }
    });
    
    public static Counter NumberOfDataBufferProcessed { get; } = Metrics.CreateCounter("quad_decoder_data_buffered_processed_total", "Number of DataBuffer message processed in quad decoder", new CounterConfiguration()
    {
        LabelNames = new []
        {
            SessionKeyLabel,
            DataSourceLabel
        }
    });
    
    public static Counter NumberOfMessageBlockPublished { get; } = Metrics.CreateCounter("quad_decoder_message_block_published_total", "Number of MessageBlockInfo published from quad decoder",new CounterConfiguration()
    {
        LabelNames = new []
        {
            SessionKeyLabel,
            DataSourceLabel
        }
    });
    
    public static Counter NumberOfProcessedBytes { get; } = Metrics.CreateCounter("quad_decoder_processed_bytes_total", "Total DataBuffer bytes processed by quad decoder",new CounterConfiguration()
    {
        LabelNames = new []
        {
            SessionKeyLabel,
            DataSourceLabel
        }
    });


    /// <summary>
    /// These are const so the counter initializers above can read them. If they were static
    /// readonly fields declared below those initializers, they would still be null when the
    /// counters are built.
    /// </summary>
    private const string SessionKeyLabel = "session_key";
    private const string DataSourceLabel = "data_source";

}
