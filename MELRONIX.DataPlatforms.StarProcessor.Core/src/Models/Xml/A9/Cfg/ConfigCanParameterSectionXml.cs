/*
 * Assembles the CAN parameter section for XML. It writes the header first, then the data block
 * built from the parameter descriptions, then a GroupMap list with one Group element per parameter
 * group. All three parts are read from the same section object.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    public class ConfigCanParameterSectionXml
    {
        [XmlElement("Data", Order = 2)]
        public CanParameterDataXml Data { get; set; }

        /// <summary>
        /// With no name given, the array element takes the member name "GroupMap".
        /// </summary>
        [XmlArray(Order = 3)]
        [XmlArrayItem("Group")]
        public List<AtlasGroupMapXml> GroupMap { get; set; }

        [XmlElement("Header", Order = 1)]
        public ElcbSectionHeaderXml Header { get; set; }

        public static ConfigCanParameterSectionXml Convert(ConfigCanParameterSection section)
        {
            return new ConfigCanParameterSectionXml
            {
                Header = ElcbSectionHeaderXml.Convert(section.Header),
                Data = CanParameterDataXml.Convert(section.ParameterDescriptions),
                GroupMap = section.ParameterDescriptions.ParamGroups.Select(AtlasGroupMapXml.Convert).ToList()
            };
        }
    }
}
