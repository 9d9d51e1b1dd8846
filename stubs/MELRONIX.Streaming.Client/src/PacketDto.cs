// Stand-in for the Stream API client library's packet contract (MELRONIX.Streaming.Contracts), which no
// registry serves: one OpenData packet's envelope fields with its serialised content.
namespace MELRONIX.Streaming.Contracts;

public sealed class PacketDto
{
    public PacketDto(string type, string sessionKey, bool isEssential, byte[] content)
    {
        Type = type;
        SessionKey = sessionKey;
        IsEssential = isEssential;
        Content = content;
    }

    public string Type { get; }
    public string SessionKey { get; }
    public bool IsEssential { get; }
    public byte[] Content { get; }
}
