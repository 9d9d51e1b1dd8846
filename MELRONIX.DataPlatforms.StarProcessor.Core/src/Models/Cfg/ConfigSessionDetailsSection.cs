/*
 * Adds session detail strings and XML-ignored processing time to the session details section;
 * because XmlElement sits on a list, each item is written as its own SessionDetail element at
 * order 2, with no wrapper.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigSessionDetailsSection : ElcbSessionDetailsSection
{
    [XmlElement("SessionDetail", Order = 2)]
    public List<DetailString>? DetailsString { get; set; }

    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }
}
