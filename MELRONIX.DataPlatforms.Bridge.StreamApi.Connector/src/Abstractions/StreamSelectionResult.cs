/*
 * Holds an immutable result: data source, stream and session key, set once in the constructor.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal sealed class StreamSelectionResult
{
    public StreamSelectionResult(string dataSource, string stream, string sessionKey)
    {
        DataSource = dataSource;
        Stream = stream;
        SessionKey = sessionKey;
    }

    public readonly string DataSource;
    public readonly string Stream;
    public readonly string SessionKey;
}
