/*
 * Maps a frequency code to its sample interval in nanoseconds, which is 1e9 divided by the rate.
 * For example, 1 Hz gives 1,000,000,000 ns and 1 kHz gives 1,000,000 ns. The off and spare codes
 * return 0 instead of an interval, so any division by the result has to check for 0 first. A code
 * with no matching case throws a BusinessException rather than returning a default.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Converters
{
    internal sealed class FrequencyToIntervalConverter : IFrequencyToIntervalConverter
    {
        private const double NanosecondsInSeconds = 1000000000;
        /// <summary>
        /// Each HzN constant is 1e9 / N nanoseconds; for example, Hz200 is 1,000,000,000 / 200 =
        /// 5,000,000 and Hz2K is 1,000,000,000 / 2,000 = 500,000.
        /// </summary>
        private const uint Hz1 = 1000000000;
        private const uint Hz2 = 500000000;
        private const uint Hz5 = 200000000;
        private const uint Hz10 = 100000000;
        private const uint Hz20 = 50000000;
        private const uint Hz50 = 20000000;
        private const uint Hz100 = 10000000;
        private const uint Hz200 = 5000000;
        private const uint Hz500 = 2000000;
        private const uint Hz1K = 1000000;
        private const uint Hz2K = 500000;
        private const uint Hz5K = 200000;
        private const uint Hz10K = 100000;
        private const uint Hz20K = 50000;
        private const uint Hz50K = 20000;
        private const uint Hz100K = 10000;
        private const uint Hz200K = 5000;
        /// <summary>
        /// 1e9 / 400,000 = 2,500 ns.
        /// </summary>
        private const uint Hz400K = 2500;

        /// <summary>
        ///     Converts frequency C0-C31 to Interval (in ns).
        /// </summary>
        /// <param name="frequencyCode"></param>
        /// <returns></returns>
        /// <exception cref="BusinessException"></exception>
        public ulong Convert(FrequencyCode frequencyCode)
        {
            // Cases are grouped by rate, and the interval depends only on the rate, so codes that
            // differ only by the Sub1 suffix return the same constant.
            switch (frequencyCode)
            {
                // Off, OffSub1 and both spare codes return 0 rather than throwing, so a result of
                // 0 marks a code that has no interval.
                case FrequencyCode.Off:
                    return 0;
                case FrequencyCode.OffSub1:
                    return 0;
                case FrequencyCode.Spare1:
                    return 0;
                case FrequencyCode.Spare2:
                    return 0;
                case FrequencyCode.OneHz:
                    return Hz1;
                case FrequencyCode.TwoHz:
                    return Hz2;
                case FrequencyCode.FiveHz:
                    return Hz5;
                case FrequencyCode.TenHz:
                    return Hz10;
                // Each zero band open loop code shares the interval of the plain code with the
                // same rate; for example TenHzSub1 gives 100,000,000 ns, the same as
                // TenHz.
                case FrequencyCode.TenHzSub1:
                    return Hz10;
                case FrequencyCode.TwentyHz:
                    return Hz20;
                case FrequencyCode.TwentyHzSub1:
                    return Hz20;
                case FrequencyCode.FiftyHz:
                    return Hz50;
                case FrequencyCode.FiftyHzSub1:
                    return Hz50;
                case FrequencyCode.OneHundredHz:
                    return Hz100;
                case FrequencyCode.OneHundredHzSub1:
                    return Hz100;
                case FrequencyCode.TwoHundredHz:
                    return Hz200;
                case FrequencyCode.TwoHundredHzSub1:
                    return Hz200;
                case FrequencyCode.FiveHundredHz:
                    return Hz500;
                case FrequencyCode.FiveHundredHzSub1:
                    return Hz500;
                case FrequencyCode.OneThousandHz:
                    return Hz1K;
                case FrequencyCode.OneThousandHzSub1:
                    return Hz1K;
                case FrequencyCode.TwoThousandHz:
                    return Hz2K;
                case FrequencyCode.TwoThousandHzSub1:
                    return Hz2K;
                case FrequencyCode.FiveThousandHz:
                    return Hz5K;
                case FrequencyCode.FiveThousandHzSub1:
                    return Hz5K;
                case FrequencyCode.TenThousandHz:
                    return Hz10K;
                case FrequencyCode.TenThousandHzSub1:
                    return Hz10K;
                // From 20 kHz upward only Sub1 codes have cases; any other code at these rates
                // falls through to the default and throws.
                case FrequencyCode.TwentyThousandHzSub1:
                    return Hz20K;
                case FrequencyCode.FiftyThousandHzSub1:
                    return Hz50K;
                case FrequencyCode.OneHundredThousandHzSub1:
                    return Hz100K;
                case FrequencyCode.TwoHundredThousandHzSub1:
                    return Hz200K;
                case FrequencyCode.FourHundredThousandHzSub1:
                    return Hz400K;
                // Reached by any enum value without a case, including integers cast to
                // FrequencyCode outside its named members.
                default:
                    throw new BusinessException($"The frequency code is invalid");
            }
        }
    }
}
