/*
 * Maps the DataLab parameter section into XML. It copies the header, the parameter limit, the
 * scaling word and the section CRC, and converts each parameter entry with
 * ParameterInfoXml.Convert into a ParameterInfo array.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class ConfigDataLabParameterSectionXml
    {
        [System.Xml.Serialization.XmlElement("Header", Order = 1)]
        public ElcbSectionHeaderXml Header;

        [System.Xml.Serialization.XmlElement("MaxParameters", Order = 2)]
        public ushort MaxParameters;

        /// <summary>
        /// Order 5 writes the parameter list last, after Scaling and SectionCRC.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Parameters", Order = 5)]
        [System.Xml.Serialization.XmlArrayItem("ParameterInfo")]
        public ParameterInfoXml[] Parameters;

        [System.Xml.Serialization.XmlElement("Scaling", Order = 3)]
        public ushort Scaling;

        /// <summary>
        /// The CRC value is copied as it is; it is neither recomputed nor checked against the
        /// parameters.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SectionCRC", Order = 4)]
        public ushort SectionCRC;

        public static ConfigDataLabParameterSectionXml Convert(ConfigDataLabParameterSection section)
        {
            return new ConfigDataLabParameterSectionXml
            {
                Header = ElcbSectionHeaderXml.Convert(section.Header),
                MaxParameters = section.MaxParameters,
                Parameters = section.Parameters.Select(ParameterInfoXml.Convert).ToArray(),
                Scaling = section.Scaling,
                SectionCRC = section.SectionCRC
            };
        }
    }
}
