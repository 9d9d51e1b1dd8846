/*
 * Contract that derives address information for one parameter from its region size, double-word
 * parameter address and block format.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface IAddressInfoParser
    {
        AddressInfo Parse(RegionSizeInfo regionSizeInfo, DoubleWord parameterAddress, BlockFormatInfo blockFormatInfo);
    }
}
