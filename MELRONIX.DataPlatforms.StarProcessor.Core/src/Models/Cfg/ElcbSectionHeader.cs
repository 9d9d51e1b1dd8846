/*
 * Holds four ushort fields, and Sizeof is 8, their 4 × 2 bytes.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbSectionHeader
{
    public const int Sizeof = 8;

    public ushort Id;
    public ushort OffsetHigh;
    public ushort OffsetLow;
    public ushort Version;
}
