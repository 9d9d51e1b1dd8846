// Stand-in for the Stream API client library's write request (MELRONIX.Streaming.Contracts), which no
// registry serves: a packet with the data source and stream it is written to.
namespace MELRONIX.Streaming.Contracts;

public sealed class WriteDataPacketRequestDto
{
    public WriteDataPacketRequestDto(PacketDto message, string dataSource, string stream, string sessionKey, byte[] serializedPacket)
    {
        Message = message;
        DataSource = dataSource;
        Stream = stream;
        SessionKey = sessionKey;
        SerializedPacket = serializedPacket;
    }

    public PacketDto Message { get; }
    public string DataSource { get; }
    public string Stream { get; }
    public string SessionKey { get; }

    /// <summary>
    /// The whole OpenData Packet, serialised.
    /// </summary>
    public byte[] SerializedPacket { get; }
}
