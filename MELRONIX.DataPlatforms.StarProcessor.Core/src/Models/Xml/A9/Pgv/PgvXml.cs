/*
 * Root PGV element, with the header written first and the body second.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

[XmlRoot("PGV")]
public class PgvXml
{
    [XmlElement(Order = 2)]
    public PgvBodyXml? Body { get; set; }

    [XmlElement(Order = 1)]
    public PgvHeaderXml? Header { get; set; }
}
