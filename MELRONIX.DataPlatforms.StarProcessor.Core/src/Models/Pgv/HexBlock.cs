/*
 * A block length with its buffer and controller start addresses.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class HexBlock
{
    public uint BlockStartBufAddr { get; set; }
    public uint BlockStartCntlrAddr { get; set; }
    public uint Length { get; set; }
}
