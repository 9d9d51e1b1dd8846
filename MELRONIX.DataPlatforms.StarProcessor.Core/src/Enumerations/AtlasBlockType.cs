/*
 * Eight block kinds numbered 0 to 7, with BlkUndefined set apart at 0xFF.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum AtlasBlockType
    {
        Blk4Word,
        Blk8Word,
        Blk12Word,
        Blk4WordSr,
        Blk8WordSr,
        Blk12WordSr,
        Blk12WBand,
        Blk20WBand,
        BlkUndefined = 0xFF
    }
}
