/*
 * Names a detail and holds its list of detail strings, written as Name and then Details; type,
 * group byte, image position and option flags stay out of XML.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class Detail
{
    /// <summary>
    /// XmlElement on a list writes each item as its own Details element, with no wrapper.
    /// </summary>
    [XmlElement(Order = 2, ElementName = "Details")]
    public List<DetailString>? DetailList { get; set; }

    [XmlIgnore]
    public DetailType DetailType { get; set; }

    [XmlIgnore]
    public byte Groups { get; set; }

    [XmlIgnore]
    public ushort ImagePos { get; set; }

    [XmlElement(Order = 1, ElementName = "Name")]
    public string? Name { get; set; }

    [XmlIgnore]
    public ushort OptionsFlags { get; set; }
}
