namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

/// <summary>
/// The value parameter lets a batch be counted in one call; it defaults to 1 for single items.
/// </summary>
public interface IQuadDecoderMetricsUpdater
{
    /// <summary>
    /// Increments the number of processed quads.
    /// </summary>
    void IncNumberOfProcessedQuads(string session, string dataSource, double value = 1);

    /// <summary>
    /// Increments the number of processed data buffers.
    /// </summary>
    void IncNumberOfProcessedDataBuffer(string session, string dataSource, double value = 1);

    /// <summary>
    /// Increments the number of published message blocks.
    /// </summary>
    void IncNumberOfPublishedMessageBlocks(string session, string dataSource, double value = 1);

    /// <summary>
    ///Increments the number of processed bytes.
    /// </summary>
    void IncProcessedBytes(string session, string dataSource, double value = 1);
}
