/*
 * A settable record that ties a MeasParam to its Conv, with an enabled flag, a flag word, an index
 * and a table id.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class RemoteParam
{
    public Conv Conv { get; set; }
    public bool Enabled { get; set; }
    public ushort FlagWord { get; set; }
    public MeasParam MeasParam { get; set; }
    public ushort ParamELCBIndex { get; set; }
    public ushort TableId { get; set; }
}
