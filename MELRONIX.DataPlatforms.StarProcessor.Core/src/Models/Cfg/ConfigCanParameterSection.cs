/*
 * Holds a section header and parameter descriptions, plus processing time in ticks and validation
 * failures, both kept out of XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigCanParameterSection
{
    public ElcbSectionHeader? Header { get; set; }

    public ParameterDescriptions? ParameterDescriptions { get; set; }

    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }

    [XmlIgnore]
    public List<ValidationFailure> ValidationFailures { get; set; } = new();
}
