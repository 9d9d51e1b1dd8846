using Google.Protobuf;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.Contracts;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.BrokerWriter;

/// <summary>
/// The broker client a broker target writes its records through, to a stream of a domain: each
/// record as an OpenData packet of its call's name, its session, essential when it is a control
/// record, the request's bytes as content and its GSN as id. The Stream API client's writer is its
/// file-writing stand-in, which keeps the packets in the folder the broker URL names (file:).
/// </summary>
public sealed class SupportLibBrokerClient
{
    private readonly ILogger logger;
    private IPacketWriterConnectorService? writer;

    public SupportLibBrokerClient(string brokerUrl, string domain, string stream, ILogger logger)
    {
        BrokerUrl = brokerUrl;
        Domain = domain;
        Stream = stream;
        this.logger = logger;
    }

    public string BrokerUrl { get; }

    public string Domain { get; }

    public string Stream { get; }

    public void Connect()
    {
        if (!Uri.TryCreate(BrokerUrl, UriKind.Absolute, out var uri) || !uri.IsFile)
        {
            throw new NotSupportedException($"Broker {BrokerUrl}: the Stream API client stand-in writes to a folder, named by a file: URL.");
        }

        writer = new FilePacketWriterConnectorService(uri.LocalPath);
        logger.Info($"Broker {BrokerUrl}: writing domain {Domain}, stream {Stream}.");
    }

    public void Write(WalRecord record)
    {
        var writer = this.writer ?? throw new InvalidOperationException($"Broker {BrokerUrl} is not connected.");
        var packet = new Packet
        {
            Type = record.Type.ToString(),
            SessionKey = record.SessionKey,
            IsEssential = record.IsControl,
            Content = ByteString.CopyFrom(record.Payload),
            Id = (ulong)record.Gsn,
        };
        var message = new PacketDto(packet.Type, packet.SessionKey, packet.IsEssential, record.Payload);
        writer.WriteDataPacket(new WriteDataPacketRequestDto(message, Domain, Stream, record.SessionKey, packet.ToByteArray()));
    }

    public void Disconnect() => writer = null;
}
