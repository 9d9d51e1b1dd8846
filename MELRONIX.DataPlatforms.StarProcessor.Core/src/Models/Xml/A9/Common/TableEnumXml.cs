/*
 * One table mapping point: the input value as EnumIdx and the output value as EnumIdy.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class TableEnumXml
{
    [XmlElement("EnumIdx", Order = 1)]
    public string? X { get; set; }

    [XmlElement("EnumIdy", Order = 2)]
    public string? Y { get; set; }
}
