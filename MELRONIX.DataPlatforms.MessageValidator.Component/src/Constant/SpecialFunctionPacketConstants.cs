/*
 * Single app id constant equal to UInt16.MaxValue, 65535, the largest value a ushort can hold.
 */
using System;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Constant
{
    internal static class SpecialFunctionPacketConstants
    {
        public const ushort AtlasInternalAppId = UInt16.MaxValue;
    }
}
