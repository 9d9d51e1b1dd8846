/*
 * The data type and position of one element within a layout.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ElementDeposit
{
    public DataType DataType { get; set; }
    public uint Position { get; set; }
}
