/*
 * Table conversion: item mappings, an interpolation flag and an optional numeric conversion.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;


namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class TableConv
{
    public bool Interpolated { get; set; }

    public List<TableConvItem>? Mappings { get; set; }

    public Conv? NumericConversion { get; set; }
}
