/*
 * Groups an application set, named parameter groups, comms paths keyed by a 16-bit id, and
 * directory names; every member is nullable and starts unset.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class AtlasData
{
    public AppSet? AppSet { get; set; }

    public List<SerializableKeyValuePair<string, ParamGroup>>? AtlasGroupsMap { get; set; }

    public List<SerializableKeyValuePair<ushort, string>>? CommsPaths { get; set; }

    public string[]? Directories { get; set; }
}
