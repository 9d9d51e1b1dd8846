/*
 * XML form of a table conversion. Each mapping becomes an Enum element holding its input and
 * output as six-decimal strings, e.g. 2 becomes "2.000000". The interpolation flag is held as a
 * bool but written as Yes or No, and it comes before the Enum elements.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class TableConvXml : ConvXml
{
    public TableConvXml(TableConv tableConv)
        : base(tableConv.NumericConversion.Identifier, tableConv.NumericConversion.Comment, tableConv.NumericConversion.Format, tableConv.NumericConversion.Units, tableConv.NumericConversion.DefaultValue)
    {
        Enums = [.. tableConv.Mappings.Select(x => new TableEnumXml() { X = x.InValue.ToString("0.000000"), Y = x.OutValue.ToString("0.000000") })];
        InterpolatedRaw = tableConv.Interpolated;
    }

    private TableConvXml() : base() { }

    [XmlElement("Enum", Order = 7)]
    public List<TableEnumXml>? Enums { get; set; }

    [XmlElement("Interpolated", Order = 6)]
    public string Interpolated
    {
        get
        {
            return InterpolatedRaw ? "Yes" : "No";
        }
        set
        {
            // Reading accepts "yes" or "true" in any letter case. Anything else, "no" included,
            // gives false, and a null value throws.
            InterpolatedRaw = new string[] { "yes", "true" }.Contains(value.ToLowerInvariant());
        }
    }

    [XmlIgnore]
    public bool InterpolatedRaw { get; set; }
}
