/*
 * Builds a writing DTO from data source, stream and packet; out makes the factory covariant.
 */
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface IWritingDtoFactory<out TWritingDto>
    {
        TWritingDto Create(string dataSource, string stream, Packet packet);
    }
}
