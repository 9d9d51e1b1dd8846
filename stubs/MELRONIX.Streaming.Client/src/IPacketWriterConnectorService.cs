// Stand-in for the Stream API client library's packet writer (MELRONIX.Streaming.Abstraction), which no
// registry serves.
using MELRONIX.Streaming.Contracts;

namespace MELRONIX.Streaming.Abstraction;

public interface IPacketWriterConnectorService
{
    void WriteDataPacket(WriteDataPacketRequestDto request);
}
