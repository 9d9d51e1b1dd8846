/*
 * Holds a block count and a word count for a region as readonly ushort fields, each limited to 0
 * through 65535 and fixed after construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class RegionSizeInfo
{
    public readonly ushort NumberOfBlocksInRowRegion;
    public readonly ushort NumberOfWordsInRegion;

    public RegionSizeInfo(ushort numberOfBlocksInRowRegion, ushort numberOfWordsInRegion)
    {
        NumberOfBlocksInRowRegion = numberOfBlocksInRowRegion;
        NumberOfWordsInRegion = numberOfWordsInRegion;
    }
}
