/*
 * Data section holding a ConvRules list followed by a Parameters list. Each conversion is written
 * under an element named for its concrete subclass.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class PgvBodyDataXml
{
    /// <summary>
    /// These four entries cover every subclass that ConvXml.Convert returns, e.g. a TableConvXml is
    /// written as TableEnum.
    /// </summary>
    [XmlArray("ConvRules", Order = 1)]
    [XmlArrayItem(type: typeof(RationalConvXml), ElementName = "RationalFunction")]
    [XmlArrayItem(type: typeof(TextConvXml), ElementName = "TextEnum")]
    [XmlArrayItem(type: typeof(TableConvXml), ElementName = "TableEnum")]
    [XmlArrayItem(type: typeof(FreeConvXml), ElementName = "FreeFunction")]
    public List<ConvXml>? Conversions { get; set; }

    [XmlAttribute]
    public string? Name { get; set; }

    [XmlArray("Parameters", Order = 2)]
    [XmlArrayItem("Parameter")]
    public List<ParameterXml>? Parameters { get; set; }
}
