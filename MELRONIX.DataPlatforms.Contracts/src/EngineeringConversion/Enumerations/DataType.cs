namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

public enum DataType : byte
{
    // Keep these values in line with the definitions in InterfaceAccessor.h
    Unsigned8Bit = 0, /* IAS_U8_DATA */
    /// <summary>
    /// The numbers must match the native definitions, which is why 8 and 9 are skipped and
    /// Double64Bit is 10.
    /// </summary>
    Signed8Bit = 1, /* IAS_S8_DATA */
    Unsigned16Bit = 2, /* IAS_U16_DATA */
    Signed16Bit = 3, /* IAS_S16_DATA */
    Unsigned32Bit = 4, /* IAS_U32_DATA */
    Signed32Bit = 5, /* IAS_S32_DATA */
    FloatingPoint32Bit = 6, /* IAS_FP32_DATA */
    TripleFloatingPoint32Bit = 7, /* IAS_TFP32_DATA */
    Double64Bit = 10 /* IAS_FP64_DATA */
}
