/*
 * A settable record of a parameter details section: header, offset, schema, base scaling, maximum
 * frequency and flags, plus the RemoteParam list and AtlasData.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ParameterDetailsSectionCArchive
{
    public AtlasData AtlasData { get; set; }

    public double BaseScalingUnit { get; set; }

    public int EnhancedRDA { get; set; }

    public ElcbSectionHeader Header { get; set; }

    public uint MaxFrequency { get; set; }

    public ushort Offset { get; set; }

    public List<RemoteParam> ParamList { get; set; }

    public bool ParamsRequirePgv { get; set; }

    public ushort Schema { get; set; }
}
