/*
 * Maps the logging configuration section into XML. It writes the header, the car controller id,
 * the log mode, the two serial number halves, the application area word and the list of
 * applications. The section header is used twice: once for the Header element, and once more as an
 * extra argument to each application's conversion.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class ConfigLoggingSectionXml
    {
        [System.Xml.Serialization.XmlElement("ApplicationAreas", Order = 6)]
        public ushort ApplicationAreas;

        /// <summary>
        /// Order 7 writes the Applications list last, after ApplicationAreas.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Applications", Order = 7)]
        [System.Xml.Serialization.XmlArrayItem("Application")]
        public List<ApplicationXml> Applications;

        [System.Xml.Serialization.XmlElement("CarCtrlID", Order = 2)]
        public ushort CarCtrlId;

        [System.Xml.Serialization.XmlElement("Header", Order = 1)]
        public ElcbSectionHeaderXml Header;

        [System.Xml.Serialization.XmlElement("LogMode", Order = 3)]
        public ushort LogMode;

        /// <summary>
        /// The unit serial number is split into High and Low 16-bit words, each written as its own
        /// decimal element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("UnitSerialNumberHigh", Order = 4)]
        public ushort UnitSerialNumberHigh;

        [System.Xml.Serialization.XmlElement("UnitSerialNumberLow", Order = 5)]
        public ushort UnitSerialNumberLow;

        public static ConfigLoggingSectionXml Convert(ConfigLoggingSection section)
        {
            return new ConfigLoggingSectionXml
            {
                ApplicationAreas = section.ApplicationAreas,
                Applications = section.Applications.Select(x => ApplicationXml.Convert(x, section.Header)).ToList(),
                CarCtrlId = section.CarCtrlId,
                Header = ElcbSectionHeaderXml.Convert(section.Header),
                LogMode = section.LogMode,
                UnitSerialNumberHigh = section.UnitSerialNumberHigh,
                UnitSerialNumberLow = section.UnitSerialNumberLow
            };
        }
    }
}
