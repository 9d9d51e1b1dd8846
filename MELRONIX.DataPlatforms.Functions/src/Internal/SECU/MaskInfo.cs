using System.Numerics;
using System.Text.Json.Serialization;
using MELRONIX.DataPlatforms.Functions.Services.SECU;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// The bits a metric takes from its value; built from the mask alone, the shift is the mask's
/// count of trailing zero bits.
/// </summary>
internal sealed class MaskInfo : IMaskInfo
{
    public MaskInfo(uint bitMask)
        : this(bitMask, ByteOrder.NotNecessary, (short)(bitMask == 0 ? 0 : BitOperations.TrailingZeroCount(bitMask)))
    {
    }

    [JsonConstructor]
    public MaskInfo(uint bitMask, ByteOrder byteOrder, short bitsToShift)
    {
        this.BitMask = bitMask;
        this.ByteOrder = byteOrder;
        this.BitsToShift = bitsToShift;
    }

    public uint BitMask { get; }

    public ByteOrder ByteOrder { get; }

    public short BitsToShift { get; }
}
