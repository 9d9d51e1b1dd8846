/*
 * XML form of a text conversion: the common base fields followed by one Enum element per key and
 * text pair.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class TextConvXml : ConvXml
{
    public TextConvXml(Conv textConversion)
        : base(textConversion.Identifier, textConversion.Comment, textConversion.Format, textConversion.Units, textConversion.DefaultValue)
    {
        // Keys are written as lowercase hex with no padding, e.g. 10 becomes "0xa".
        Enums = [.. textConversion.TextConversions.Select(x => new TextEnumXml() { Id = $"0x{x.Key:x1}", Text = x.Value })];
    }

    private TextConvXml() : base()
    {
    }

    [XmlElement("Enum", Order = 6)]
    public List<TextEnumXml>? Enums { get; set; }
}
