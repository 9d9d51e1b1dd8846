/*
 * Pairs a packet size type with a validity flag; both are fixed in the constructor and read
 * through public readonly fields.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class PacketFlags
{
    public readonly PacketSizeType PacketSizeType;
    public readonly bool IsValid;

    public PacketFlags(PacketSizeType packetSizeType, bool isValid)
    {
        PacketSizeType = packetSizeType;
        IsValid = isValid;
    }
}
