/*
 * Adds processing time and a validation failure list, initialised empty, to the global section.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigGlobalSection : ElcbGlobalSection
{
    public long TimeToProcessInTicks { get; set; }

    public List<ValidationFailure> ValidationFailures { get; set; } = new();
}
