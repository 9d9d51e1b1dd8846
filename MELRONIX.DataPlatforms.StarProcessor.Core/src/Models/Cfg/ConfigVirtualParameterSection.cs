/*
 * Pairs a section header with a virtual parameter archive. The XML order attributes put Header
 * before CArchive, whatever the declaration order, and timing and failures are left out of XML.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigVirtualParameterSection
{
    [XmlElement(Order = 2)]
    public VirtualParameterSectionCArchive? CArchive { get; set; }

    [XmlElement(Order = 1)]
    public ElcbSectionHeader? Header { get; set; }

    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }

    [XmlIgnore]
    public List<ValidationFailure> ValidationFailures { get; set; } = new();
}
