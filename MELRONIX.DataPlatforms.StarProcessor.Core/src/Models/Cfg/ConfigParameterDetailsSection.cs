/*
 * Adds XML-ignored processing time and an initially empty validation failure list to the parameter
 * details archive section.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigParameterDetailsSection : ParameterDetailsSectionCArchive
{
    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }

    [XmlIgnore]
    public List<ValidationFailure> ValidationFailures { get; set; } = new();
}
