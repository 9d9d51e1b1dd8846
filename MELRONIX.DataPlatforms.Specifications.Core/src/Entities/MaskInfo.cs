/*
 * Wraps a plain 32-bit mask as an IMaskInfo that reports no byte-order requirement and a zero
 * shift.
 */
using MELRONIX.DataPlatforms.Functions.Services.SECU;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	internal class MaskInfo : IMaskInfo
	{
		public MaskInfo(uint bitMask)
		{
			BitMask = bitMask;
		}

		public uint BitMask { get; }
		public ByteOrder ByteOrder => ByteOrder.NotNecessary;
		public short BitsToShift => 0;
	}
}
