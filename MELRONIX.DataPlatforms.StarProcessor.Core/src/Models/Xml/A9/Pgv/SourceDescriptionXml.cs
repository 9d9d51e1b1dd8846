/*
 * Lists the source file names, written in Order sequence: ASAP, hex, controllers, errors, events.
 * An empty name equals the DefaultValue and a null one is skipped, so neither appears in the
 * output.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class SourceDescriptionXml
{
    [DefaultValue("")]
    [XmlElement("ASAPFilename", Order = 1)]
    public string? AsapFileName { get; set; }

    [DefaultValue("")]
    [XmlElement("ControllersFilename", Order = 3)]
    public string? ControllersFileName { get; set; }

    [DefaultValue("")]
    [XmlElement("ErrorsFilename", Order = 4)]
    public string? ErrorsFileName { get; set; }

    [DefaultValue("")]
    [XmlElement("EventsFilename", Order = 5)]
    public string? EventsFileName { get; set; }

    [DefaultValue("")]
    [XmlElement("HexFilename", Order = 2)]
    public string? HexFileName { get; set; }
}
