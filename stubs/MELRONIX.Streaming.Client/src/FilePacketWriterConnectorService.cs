// Stand-in for the Stream API client library's packet writer (MELRONIX.Streaming.Abstraction), whose broker
// can't be had: appends each packet, length-delimited (varint length, then the serialised Packet), to one
// file per data source and stream under a folder, where it can be read back.
using MELRONIX.Streaming.Contracts;

namespace MELRONIX.Streaming.Abstraction;

public sealed class FilePacketWriterConnectorService : IPacketWriterConnectorService
{
    private readonly string folder;
    private readonly object writeLock = new();

    public FilePacketWriterConnectorService(string folder)
    {
        this.folder = folder;
        Directory.CreateDirectory(folder);
    }

    /// <summary>
    /// The main stream (empty name) goes to "dataSource.packets", a stream to "dataSource.stream.packets".
    /// </summary>
    public string FileOf(string dataSource, string stream) =>
        Path.Combine(folder, stream.Length == 0 ? $"{dataSource}.packets" : $"{dataSource}.{stream}.packets");

    public void WriteDataPacket(WriteDataPacketRequestDto request)
    {
        var packet = request.SerializedPacket;
        var prefix = new List<byte>();
        for (var length = (uint)packet.Length; ; length >>= 7)
        {
            if (length < 0x80)
            {
                prefix.Add((byte)length);
                break;
            }

            prefix.Add((byte)(length | 0x80));
        }

        lock (writeLock)
        {
            using var file = new FileStream(FileOf(request.DataSource, request.Stream), FileMode.Append, FileAccess.Write);
            file.Write(prefix.ToArray());
            file.Write(packet);
        }
    }
}
