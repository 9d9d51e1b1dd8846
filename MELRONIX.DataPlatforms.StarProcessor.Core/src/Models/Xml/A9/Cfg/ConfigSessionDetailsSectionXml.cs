/*
 * Converts a session details section into XML: a header followed by repeated SessionDetail
 * elements, each holding a name, a value and optional nested Details. DetailStringXml.Convert
 * calls itself for each nested detail, so the output mirrors the source hierarchy to any depth.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

public class ConfigSessionDetailsSectionXml
{
    [XmlElement("SessionDetail", Order = 2)]
    public List<DetailStringXml> DetailsString { get; set; }

    [XmlElement("Header", Order = 1)]
    public ElcbSectionHeaderXml Header { get; set; }

    public static ConfigSessionDetailsSectionXml Convert(ConfigSessionDetailsSection section)
    {
        var sectionXml = new ConfigSessionDetailsSectionXml
        {
            Header = ElcbSectionHeaderXml.Convert(section.Header),
            DetailsString = section.DetailsString.Select(DetailStringXml.Convert).ToList()
        };
        return sectionXml;
    }
}

public class DetailStringXml
{
    [XmlArray("Details", Order = 3)]
    [XmlArrayItem("Detail")]
    public List<DetailStringXml> DetailList { get; set; }

    [XmlElement("Name", Order = 1)]
    public string Name { get; set; }

    [XmlElement("Value", Order = 2)]
    public string Value { get; set; }

    public static DetailStringXml Convert(DetailString detailString)
    {
        var xml = new DetailStringXml
        {
            Name = detailString.Detail.Name,
            Value = detailString.Value
        };
        // DetailList is set only when the nested list has items. An empty or missing list stays
        // null, and no Details element is written.
        if (detailString.Detail?.DetailList?.Count > 0)
            xml.DetailList = detailString.Detail.DetailList.Select(Convert).ToList();
        return xml;
    }
}
