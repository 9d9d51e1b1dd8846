/*
 * XML shape of one event: a name and description followed by up to three conversion references,
 * each naming a conversion through AppID and Name attributes. A null reference is left out.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class EventDescriptionConversionXml
{
    [XmlAttribute("AppID")]
    public string? AppId { get; set; }

    [XmlAttribute]
    public string? Name { get; set; }
}

#region EventDescription

public class EventDescriptionXml
{
    [XmlElement(Order = 3)]
    public EventDescriptionConversionXml? Conversion1 { get; set; }

    [XmlElement(Order = 4)]
    public EventDescriptionConversionXml? Conversion2 { get; set; }

    [XmlElement(Order = 5)]
    public EventDescriptionConversionXml? Conversion3 { get; set; }

    [XmlElement(Order = 2)]
    public string? Description { get; set; }

    [XmlElement(Order = 1)]
    public string? Name { get; set; }
}

#endregion
