/*
 * PGV header, written in this order: modification date and author, build number, notes,
 * application set as App items, ECU symbol, base DTV and source file names. ModifiedOn is held as
 * a string, so the caller sets its format.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class PgvHeaderXml
{
    [XmlArray(Order = 5)]
    [XmlArrayItem("App")]
    public List<AppSetXml>? AppSet { get; set; }

    [XmlElement("BaseDTV", Order = 7)]
    public string? BaseDtv { get; set; }

    [XmlElement(Order = 3)]
    public uint BuildNumber { get; set; }

    [XmlElement("ECUSymbol", Order = 6)]
    public string? EcuSymbol { get; set; }

    [XmlElement(Order = 2)]
    public string? ModifiedBy { get; set; }

    [XmlElement(Order = 1)]
    public string? ModifiedOn { get; set; }

    [XmlElement(Order = 4)]
    public string? Notes { get; set; }

    [XmlElement("Source", Order = 8)]
    public SourceDescriptionXml? Source { get; set; }
}
