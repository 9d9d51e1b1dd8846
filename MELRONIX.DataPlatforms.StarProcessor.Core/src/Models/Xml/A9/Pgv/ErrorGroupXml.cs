/*
 * A named error group whose items are written as repeated Error elements after Name, with no
 * wrapper element around them.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

#region ErrorGroup

public class ErrorGroupXml
{
    [XmlElement("Error", Order = 2)]
    public List<ErrorGroupItemXml>? Errors { get; set; }

    [XmlElement(Order = 1)]
    public string? Name { get; set; }
}

#endregion
