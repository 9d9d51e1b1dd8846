/*
 * PGV body: the driver ID and data section, then wrapped lists of edit parameters, error groups
 * and events, whose items are named Parameter, ErrorGroup and Event.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class PgvBodyXml
{
    [XmlElement("ASAPDriverID", Order = 1)]
    public string? AsapDriverId { get; set; }

    [XmlElement(Order = 2)]
    public PgvBodyDataXml? Data { get; set; }

    [XmlArray(Order = 3)]
    [XmlArrayItem("Parameter")]
    public List<EditParameterXml>? EditParameters { get; set; }

    [XmlArray("Errors", Order = 4)]
    [XmlArrayItem("ErrorGroup")]
    public List<ErrorGroupXml>? ErrorGroups { get; set; }

    [XmlArray(Order = 5)]
    [XmlArrayItem("Event")]
    public List<EventDescriptionXml>? Events { get; set; }
}
