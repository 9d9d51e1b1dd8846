/*
 * A named group with a comment, a creator and a read-only state byte. It refers to itself, its
 * child groups and its parameters through IdObject values.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ParamGroup
{
    public string Comment { get; set; }
    public string CreatedBy { get; set; }
    public IdObject IdObject { get; set; }
    public string Name { get; set; }
    public List<IdObject> ParamGroups { get; set; }
    public List<IdObject> Params { get; set; }
    public byte UserReadOnlyDataState { get; set; }
}
