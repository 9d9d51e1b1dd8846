/*
 * Derives a row packet's four addresses from the parameter address carried in the packet and from
 * the row region's size and logged block count.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class AddressInfoParser : IAddressInfoParser
    {
        public AddressInfo Parse(RegionSizeInfo regionSizeInfo, DoubleWord parameterAddress, BlockFormatInfo blockFormatInfo)
        {
            // The logged count must be strictly below the region's block count; equality also
            // throws, and a region with zero blocks always throws.
            if (blockFormatInfo.BlockLoggedCount >= regionSizeInfo.NumberOfBlocksInRowRegion)
            {
                throw new BusinessException("inconsistency between the number of expected block and blocks in the row region");
            }

            // Word counts are doubled before use in the address arithmetic. Example: end 10000, 10
            // words per region, 2 blocks logged and 4 blocks per row region give event 10020,
            // logging start 9960 and logging end 9960 + 80 - 1 = 10039.
            var rowTransmissionEndAddress = parameterAddress.Value;
            var rowTransmissionEventAddress = (uint)(rowTransmissionEndAddress + (regionSizeInfo.NumberOfWordsInRegion * 2));
            var rowLoggingStartAddress = (uint)(rowTransmissionEndAddress - (blockFormatInfo.BlockLoggedCount * regionSizeInfo.NumberOfWordsInRegion * 2));
            var rowLoggingEndAddress = (uint)(rowLoggingStartAddress + (regionSizeInfo.NumberOfWordsInRegion * 2 * regionSizeInfo.NumberOfBlocksInRowRegion) - 1);

            return new AddressInfo(rowTransmissionEndAddress, rowTransmissionEventAddress, rowLoggingStartAddress, rowLoggingEndAddress);
        }
    }
}
