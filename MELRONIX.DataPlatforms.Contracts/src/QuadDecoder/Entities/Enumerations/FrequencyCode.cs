namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for the different frequency codes.
/// </summary>
public enum FrequencyCode
{
    // Normal Packet Rates
    Off = 0x00,
    /// <summary>
    /// Codes 0x00 to 0x0F are normal rates, each code following the next in the 1, 2, 5 series;
    /// 0x0E and 0x0F are spare.
    /// </summary>
    OneHz = 0x01,
    TwoHz = 0x02,
    FiveHz = 0x03,
    TenHz = 0x04,
    TwentyHz = 0x05,
    FiftyHz = 0x06,
    OneHundredHz = 0x07,
    TwoHundredHz = 0x08,
    FiveHundredHz = 0x09,
    OneThousandHz = 0x0A,
    TwoThousandHz = 0x0B,
    FiveThousandHz = 0x0C,
    TenThousandHz = 0x0D,
    Spare1 = 0x0E,
    Spare2 = 0x0F,

    //// Sub-sampled Frequencies
    OffSub1 = 0x10, // Sub-sample Off = 1 Hz
    /// <summary>
    /// Codes with bit 0x10 set are sub-sampled to one sample per second, whatever the source rate.
    /// </summary>
    TenHzSub1 = 0x11, // Sub-sample 10 Hz = 1 Sample per Sec
    TwentyHzSub1 = 0x12, // Sub-sample 20 Hz = 1 Sample per Sec
    FiftyHzSub1 = 0x13, // Sub-sample 50 Hz = 1 Sample per Sec
    OneHundredHzSub1 = 0x14, // Sub-sample 100 Hz = 1 Sample per Sec
    TwoHundredHzSub1 = 0x15, // Sub-sample 200 Hz = 1 Sample per Sec
    FiveHundredHzSub1 = 0x16, // Sub-sample 500 Hz = 1 Sample per Sec
    OneThousandHzSub1 = 0x17, // Sub-sample 1000 Hz = 1 Sample per Sec
    TwoThousandHzSub1 = 0x18, // Sub-sample 2000 Hz = 1 Sample per Sec
    FiveThousandHzSub1 = 0x19, // Sub-sample 5000 Hz = 1 Sample per Sec
    TenThousandHzSub1 = 0x1A, // Sub-sample 10000 Hz = 1 Sample per Sec
    TwentyThousandHzSub1 = 0x1B, // Sub-sample 20000 Hz = 1 Sample per Sec
    FiftyThousandHzSub1 = 0x1C, // Sub-sample 50000 Hz = 1 Sample per Sec
    OneHundredThousandHzSub1 = 0x1D, // Sub-sample 100000 Hz = 1 sample per Sec
    TwoHundredThousandHzSub1 = 0x1E, // Sub-sample 200000 Hz = 1 sample per Sec
    FourHundredThousandHzSub1 = 0x1F     // Sub-sample 400000 Hz = 1 sample per Sec
}
