/*
 * Identifier made of a mark and a stamp stored as separate high and low 16-bit values.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class DataId
{
    public ushort Mark { get; set; }

    public ushort StampHigh { get; set; }

    public ushort StampLow { get; set; }
}
