/*
 * Implements the decoder's metrics interface by forwarding each call to the matching counter. It
 * passes session and data source in the same order as the counter's label names.
 */
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.PrometheusMetrics;

public class QuadDecoderMetricUpdater : IQuadDecoderMetricsUpdater
{
    public void IncNumberOfProcessedDataBuffer(string session, string dataSource, double value = 1d)
    {
        QuadDecoderMetricProvider.NumberOfDataBufferProcessed.WithLabels(new[] { session, dataSource }).Inc(value);
    }
    public void IncNumberOfProcessedQuads(string session, string dataSource, double value = 1d)
    {
        QuadDecoderMetricProvider.NumberOfQuadsProcessed.WithLabels(new[] { session, dataSource }).Inc(value);
    }

    public void IncNumberOfPublishedMessageBlocks(string session,string dataSource, double value = 1d)
    {
        QuadDecoderMetricProvider.NumberOfMessageBlockPublished.WithLabels(new[] { session, dataSource }).Inc(value);
    }
    
    /// <summary>
    /// Unlike the other methods, value here is a byte count: for a 4096-byte DataBuffer, pass 4096.
    /// The default of 1 adds a single byte.
    /// </summary>
    public void IncProcessedBytes(string session, string dataSource, double value = 1d)
    {
        QuadDecoderMetricProvider.NumberOfProcessedBytes.WithLabels(new[] { session, dataSource }).Inc(value);
    }
}
