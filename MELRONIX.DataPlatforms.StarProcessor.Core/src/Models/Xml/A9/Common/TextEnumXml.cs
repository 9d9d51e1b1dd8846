/*
 * One text conversion entry: the hex key as EnumIdx and its display text as EnumText.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class TextEnumXml
{
    [XmlElement("EnumIdx", Order = 1)]
    public string? Id { get; set; }

    [XmlElement("EnumText", Order = 2)]
    public string? Text { get; set; }
}
