/*
 * Maps enumeration values to fixed text tokens, one switch-based overload per enumeration.
 * Unlisted values are handled differently from overload to overload. The LimitType overload throws
 * NotImplementedException, and the ByteOrder, DataType and ShiftDirection overloads throw
 * ArgumentOutOfRangeException. The ParamType overload falls back to a default label. Callers
 * passing unfamiliar values must therefore expect either exception type, or a silent default.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Xml
{
    #region Definition

    using UInt32 = UInt32;

    #endregion

    /// <summary>
    ///   This class is a conversation of cdfmcdfenum.c
    /// </summary>
    internal class EnumUtils
    {
        internal static string ConvertToString(LimitType limitType)
        {
            switch (limitType)
            {
                case LimitType.Unknown:
                    return "UNKNOWN";
                case LimitType.Limit1:
                    return "LIMIT_1";
                case LimitType.Limit2:
                    return "LIMIT_2";
                default:
                    throw new NotImplementedException("");
            }
        }

        internal static string ConvertToString(ByteOrder byteOrder)
        {
            switch (byteOrder)
            {
                case ByteOrder.BigEndian:
                    return "MSB_FIRST";
                case ByteOrder.LittleEndian:
                    // Little endian maps to "MSB_LAST", the counterpart of "MSB_FIRST" for big
                    // endian.
                    return "MSB_LAST";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        internal static string ConvertToString(ParamType paramType)
        {
            switch (paramType)
            {
                case ParamType.Virtual:
                    return "Virtual";
                // Any value other than Virtual is labelled "ECU Measurement".
                default:
                    return "ECU Measurement";
            }
        }

        internal static string ConvertToString(DataType dataType)
        {
            switch (dataType)
            {
                // The tokens name width and sign: UBYTE and SBYTE for 8 bits, UWORD and SWORD for
                // 16, ULONG and SLONG for 32, and FLOAT and FLOAT64 for floating point.
                case DataType.Unsigned8Bit:
                    return "UBYTE";
                case DataType.Signed8Bit:
                    return "SBYTE";
                case DataType.Unsigned16Bit:
                    return "UWORD";
                case DataType.Signed16Bit:
                    return "SWORD";
                case DataType.Unsigned32Bit:
                    return "ULONG";
                case DataType.Signed32Bit:
                    return "SLONG";
                case DataType.FloatingPoint32Bit:
                    return "FLOAT";
                case DataType.TripleFloatingPoint32Bit:
                    // This member has no token and throws NotImplementedException, unlike the
                    // ArgumentOutOfRangeException for values outside the switch.
                    throw new NotImplementedException();
                case DataType.Double64Bit:
                    return "FLOAT64";
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }
        }

        internal static string ConvertToString(ShiftDirection bitShiftDirection)
        {
            switch (bitShiftDirection)
            {
                case ShiftDirection.Left:
                    return "Left";
                case ShiftDirection.Right:
                    return "Right";
                default:
                    throw new ArgumentOutOfRangeException(nameof(bitShiftDirection), bitShiftDirection, null);
            }
        }
    }
}
