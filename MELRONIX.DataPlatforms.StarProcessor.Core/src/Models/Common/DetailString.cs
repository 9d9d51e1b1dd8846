/*
 * Pairs an optional detail with a value string, written in that order; the Min and Max words are
 * XML-ignored, and together with Detail this forms a nested tree.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class DetailString
{
    [XmlElement(Order = 1, ElementName = "Detail")]
    public Detail? Detail { get; set; }

    [XmlIgnore]
    public ushort Max { get; set; }

    [XmlIgnore]
    public ushort Min { get; set; }

    [XmlElement(Order = 2, ElementName = "Value")]
    public string? Value { get; set; }
}
