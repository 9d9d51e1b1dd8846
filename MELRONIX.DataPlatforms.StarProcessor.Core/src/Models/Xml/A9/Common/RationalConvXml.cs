/*
 * XML form of a rational conversion: the common base fields followed by the conversion's
 * coefficient object, written as a Coeffs element with Order 6.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class RationalConvXml : ConvXml
{
    private RationalConvXml() : base()
    {
    }

    public RationalConvXml(RationalConv conv)
        : base(conv.Conv.Identifier, conv.Conv.Comment, conv.Conv.Format, conv.Conv.Units, conv.Conv.DefaultValue)
    {
        Coeffs = conv.Coeffs;
    }

    [XmlElement("Coeffs", Order = 6)]
    public Coeffs? Coeffs { get; set; }
}
