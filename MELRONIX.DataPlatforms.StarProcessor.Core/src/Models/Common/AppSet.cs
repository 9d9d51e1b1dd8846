/*
 * Describes a set of applications: arrays of ids, names, comms paths, prime-parameter flags and
 * program version ids, a list of code-id maps keyed by string, a code-id flag and option flags.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class AppSet
{
    public ushort[]? AppIds { get; set; }
    public string[]? AppNames { get; set; }
    public string[]? CommsPaths { get; set; }
    public bool HasCodeIds { get; set; }
    public ushort OptionsFlags { get; set; }
    public bool[]? PrimeParams { get; set; }
    public List<List<SerializableKeyValuePair<string, ControllerCodeId>>>? ProgCodeIdMaps { get; set; }
    public uint[]? ProgVersIds { get; set; }
}
