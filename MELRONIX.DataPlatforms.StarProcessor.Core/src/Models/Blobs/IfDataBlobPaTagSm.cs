/*
 * Holds two unsigned values, Flags and Schema, with no logic.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

public class IfDataBlobPaTagSm
{
    public uint Flags { get; set; }
    public uint Schema { get; set; }
}
