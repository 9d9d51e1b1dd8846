using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;

/// <summary>
/// Carries the quad body and the packet size type parsed from the packet flags, which together
/// decide how the body is cut into message blocks.
/// </summary>
internal sealed class MessageBlockFactoryOptions
{
    public readonly QuadBodyInfo QuadBodyInfo;
    public readonly PacketSizeType PacketSizeType;

    /// <summary>
    /// Initializes the fields QuadBodyInfo and PacketSizeType with the provided quadBodyInfo and packetSizeType.
    /// </summary>
    /// <param name="quadBodyInfo">The quad body information.</param>
    /// <param name="packetSizeType">The packet size type.</param>
    public MessageBlockFactoryOptions(QuadBodyInfo quadBodyInfo, PacketSizeType packetSizeType)
    {
        QuadBodyInfo = quadBodyInfo;
        PacketSizeType = packetSizeType;
    }
}
