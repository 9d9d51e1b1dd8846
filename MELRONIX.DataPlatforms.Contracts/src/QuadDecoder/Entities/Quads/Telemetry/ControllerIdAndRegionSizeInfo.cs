/*
 * Pairs a byte controller id with a RegionSizeInfo in readonly fields set once by the constructor,
 * keeping the RegionSizeInfo by reference without a null check.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class ControllerIdAndRegionSizeInfo
{
    public readonly byte ControllerId;
    public readonly RegionSizeInfo RegionSizeInfo;

    public ControllerIdAndRegionSizeInfo(byte controllerId, RegionSizeInfo regionSizeInfo)
    {
        ControllerId = controllerId;
        this.RegionSizeInfo = regionSizeInfo;
    }
}
