using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Bridge.Host;

/// <summary>
/// Writes each batch of DTOs (one session's) into the Stream API connector's buffer of its session, and
/// every SessionEndDto into the other buffers too, as the writer stops a session's streams only once each
/// buffer has taken its end.
/// </summary>
internal sealed class PacketDtoBuffersHandler : IHandler<IReadOnlyList<IPacketDto>>, IPacketDtoHandler
{
    private readonly IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>> buffers;

    public PacketDtoBuffersHandler(IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>> buffers)
    {
        this.buffers = buffers;
    }

    public void Handle(IReadOnlyList<IPacketDto> packets)
    {
        if (packets.Count == 0) return;

        var index = (int)((uint)packets[0].SessionKey.GetHashCode() % (uint)buffers.Count);
        buffers[index].Write(packets);
        foreach (var end in packets.OfType<SessionEndDto>())
        {
            for (var i = 0; i < buffers.Count; i++)
            {
                if (i != index) buffers[i].Write([end]);
            }
        }
    }
}
