using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Converters
{
    internal sealed class FrequencyToIntervalConverter : IFrequencyToIntervalConverter
    {
        /// <summary>
        /// Each HzN constant is the sample interval in nanoseconds, one second divided by N; for
        /// example Hz200 = 1e9 / 200 = 5,000,000 ns.
        /// </summary>
        private const double NanosecondsInSeconds = 1000000000;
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
        /// 1e9 / 500,000 = 2,000 ns, but this constant is 2,500, so it is not the exact quotient
        /// like the others.
        /// </summary>
        private const uint Hz500K = 2500;

        /// <summary>
        ///     Converts frequency C0-C31 to Interval (in ns).
        /// </summary>
        /// <param name="frequencyCode"></param>
        /// <returns></returns>
        /// <exception cref="BusinessException"></exception>
        public ulong Convert(FrequencyCode frequencyCode)
        {
            // Maps a frequency code to the interval between samples in nanoseconds.
            switch (frequencyCode)
            {
                // None and the zero band closed loop codes all give 0. Callers cannot tell these
                // apart from the result alone.
                case FrequencyCode.None:
                    return 0;
                case FrequencyCode.ZeroBandClosedLoop1Hz:
                    return 0;
                case FrequencyCode.ZeroBandClosedLoop200Hz:
                    return 0;
                case FrequencyCode.ZeroBandClosedLoop500Hz:
                    return 0;
                case FrequencyCode.Hz1:
                    return Hz1;
                case FrequencyCode.Hz2:
                    return Hz2;
                case FrequencyCode.Hz5:
                    return Hz5;
                case FrequencyCode.Hz10:
                    return Hz10;
                // Each zero band open loop code shares the interval of the plain code with the
                // same rate; for example ZeroBandOpenLoop10Hz gives 100,000,000 ns, the same as
                // Hz10.
                case FrequencyCode.ZeroBandOpenLoop10Hz:
                    return Hz10;
                case FrequencyCode.Hz20:
                    return Hz20;
                case FrequencyCode.ZeroBandOpenLoop20Hz:
                    return Hz20;
                case FrequencyCode.Hz50:
                    return Hz50;
                case FrequencyCode.ZeroBandOpenLoop50Hz:
                    return Hz50;
                case FrequencyCode.Hz100:
                    return Hz100;
                case FrequencyCode.ZeroBandOpenLoop100Hz:
                    return Hz100;
                case FrequencyCode.Hz200:
                    return Hz200;
                case FrequencyCode.ZeroBandOpenLoop200Hz:
                    return Hz200;
                case FrequencyCode.Hz500:
                    return Hz500;
                case FrequencyCode.ZeroBandOpenLoop500Hz:
                    return Hz500;
                case FrequencyCode.Hz1K:
                    return Hz1K;
                case FrequencyCode.ZeroBandOpenLoop1KHz:
                    return Hz1K;
                case FrequencyCode.Hz2K:
                    return Hz2K;
                case FrequencyCode.ZeroBandOpenLoop2KHz:
                    return Hz2K;
                case FrequencyCode.Hz5K:
                    return Hz5K;
                case FrequencyCode.ZeroBandOpenLoop5KHz:
                    return Hz5K;
                case FrequencyCode.Hz10K:
                    return Hz10K;
                case FrequencyCode.ZeroBandOpenLoop10KHz:
                    return Hz10K;
                case FrequencyCode.Hz20K:
                    return Hz20K;
                case FrequencyCode.Hz50K:
                    return Hz50K;
                case FrequencyCode.Hz100K:
                    return Hz100K;
                case FrequencyCode.Hz200K:
                    return Hz200K;
                case FrequencyCode.Hz500K:
                    return Hz500K;
                // Any code not listed here throws, including unknown numeric values cast to the
                // enum.
                default:
                    throw new BusinessException($"The frequency code is invalid");
            }
        }
    }
}
