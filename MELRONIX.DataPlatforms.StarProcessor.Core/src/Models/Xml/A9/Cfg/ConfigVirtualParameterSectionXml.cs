/*
 * Converts a virtual parameter section into XML. The header is always written; when the section
 * has a CArchive, its conversions, parameters and group map follow. Conversions are deduplicated
 * by name, keeping the first occurrence. Each XmlArrayItem maps a concrete ConvXml subtype to its
 * element name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

public class ConfigVirtualParameterSectionXml
{
    [XmlArray("Conversions", Order = 2)]
    [XmlArrayItem("RationalFunction", typeof(RationalConvXml))]
    [XmlArrayItem("TextEnum", typeof(TextConvXml))]
    [XmlArrayItem("TableEnum", typeof(TableConvXml))]
    [XmlArrayItem("FreeFunction", typeof(FreeConvXml))]
    public List<ConvXml> Conversions { get; set; }

    [XmlArray("GroupMap", Order = 4)]
    [XmlArrayItem("Group")]
    public List<AtlasGroupMapXml> GroupMap { get; set; }

    [XmlElement("Header", Order = 1)]
    public ElcbSectionHeaderXml Header { get; set; }

    [XmlArray("Parameters", Order = 3)]
    [XmlArrayItem("Parameter")]
    public List<ParameterXml> MeasParams { get; set; }

    public static ConfigVirtualParameterSectionXml Convert(ConfigVirtualParameterSection section)
    {
        var sectionXml = new ConfigVirtualParameterSectionXml
        {
            Header = ElcbSectionHeaderXml.Convert(section.Header)
        };
        // Without a CArchive only the header is set. The three lists stay null, and the serializer
        // leaves them out.
        if (section.CArchive != null)
        {
            sectionXml.Conversions = section.CArchive.Conversions.Select(ConvXml.Convert)
                .Distinct(new A9ConversionComparer()).ToList();
            sectionXml.MeasParams =
                section.CArchive.MeasParams.Select(x => ParameterXml.Convert(x, false, false, false)).ToList();
            foreach (var measParamXml in sectionXml.MeasParams)
            {
                // A byte order of MSB_FIRST becomes null, so its element is omitted, while other
                // byte orders are kept. Bit mask and read-only flags are cleared for every
                // parameter.
                measParamXml.Properties.ByteOrder = measParamXml.Properties.ByteOrder == "MSB_FIRST" ? null : measParamXml.Properties.ByteOrder;
                measParamXml.Properties.BitMask = null;
                measParamXml.Properties.ReadOnlyFlags = null;
            }

            sectionXml.GroupMap = section.CArchive.GroupMap.Select(AtlasGroupMapXml.Convert).ToList();
        }

        return sectionXml;
    }

    // We need this to preserve order - hashset ensures uniqueness but does not preserve order
    private class A9ConversionComparer : IEqualityComparer<ConvXml>
    {
        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise conversions match on Name
        /// alone, so same-named conversions of different subtypes collapse to the first one.
        /// </summary>
        public bool Equals(ConvXml x, ConvXml y)
        {
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;
            return x.Name.Equals(y.Name);
        }

        public int GetHashCode(ConvXml obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
