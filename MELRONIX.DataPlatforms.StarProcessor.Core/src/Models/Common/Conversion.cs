/*
 * Wraps one named conversion with slots for free, rational, table and text forms; the four Is
 * flags are XML-ignored and nothing here sets them from the slots.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class Conversion
{
    public FreeConv? FreeConversion { get; set; }
    [XmlIgnore]
    public bool IsFree { get; set; }
    [XmlIgnore]
    public bool IsRational { get; set; }
    [XmlIgnore]
    public bool IsTable { get; set; }
    [XmlIgnore]
    public bool IsText { get; set; }
    public string? Name { get; set; }
    public RationalConv? RationalConv { get; set; }
    public TableConv? TableConv { get; set; }
    public Conv? TextConversion { get; set; }
}
