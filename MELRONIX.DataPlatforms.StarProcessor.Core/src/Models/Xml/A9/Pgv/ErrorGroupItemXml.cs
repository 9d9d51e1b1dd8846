/*
 * XML shapes for one error entry: its name, identifier, description and bit number, plus optional
 * current and logged parameter references.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

/// <summary>
/// Refers to a parameter by application ID and name, both written as attributes on the element.
/// </summary>
public class ErrorGroupItemParameterXml
{
    [XmlAttribute("AppID")]
    public string? AppId { get; set; }

    [XmlAttribute]
    public string? Name { get; set; }
}

#region ErrorGroup

public class ErrorGroupItemXml
{
    [XmlElement(Order = 4)]
    public byte BitNumber { get; set; }

    [XmlElement(Order = 5)]
    public ErrorGroupItemParameterXml? CurrentParameter { get; set; }

    [XmlElement(Order = 3)]
    public string? Description { get; set; }

    [XmlElement(Order = 2)]
    public string? Identifier { get; set; }

    [XmlElement(Order = 6)]
    public ErrorGroupItemParameterXml? LoggedParameter { get; set; }

    [XmlElement(Order = 1)]
    public string? Name { get; set; }
}

#endregion
