/*
 * Copies the global configuration section into XML: its header plus status, size, block id,
 * checksum, date-time and unique id words. Every value is passed straight through as a 16-bit
 * number, with no decoding or validation.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    public class ConfigGlobalSectionXml
    {
        /// <summary>
        /// Output order follows Order: Header, SectionChecksum, ProgStatus, ConfigSizeHigh,
        /// ConfigSizeLow, ConfigBlockID, ConfigChecksum, DateTimeHigh, DateTimeLow, UniqueID. The
        /// element names spell "ID" in capitals, while the fields use "Id".
        /// </summary>
        [System.Xml.Serialization.XmlElement("ConfigBlockID", Order = 6)]
        public ushort ConfigBlockId;

        /// <summary>
        /// Both checksums are copied from the section as they are and are never verified here.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ConfigChecksum", Order = 7)]
        public ushort ConfigChecksum;

        /// <summary>
        /// The size is kept as two separate 16-bit words, as is the date-time further down. Each
        /// half is written as its own decimal element and nothing here combines them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ConfigSizeHigh", Order = 4)]
        public ushort ConfigSizeHigh;

        [System.Xml.Serialization.XmlElement("ConfigSizeLow", Order = 5)]
        public ushort ConfigSizeLow;

        [System.Xml.Serialization.XmlElement("DateTimeHigh", Order = 8)]
        public ushort DateTimeHigh;

        [System.Xml.Serialization.XmlElement("DateTimeLow", Order = 9)]
        public ushort DateTimeLow;

        [System.Xml.Serialization.XmlElement("Header", Order = 1)]
        public ElcbSectionHeaderXml Header;

        [System.Xml.Serialization.XmlElement("ProgStatus", Order = 3)]
        public ushort ProgStatus;

        [System.Xml.Serialization.XmlElement("SectionChecksum", Order = 2)]
        public ushort SectionChecksum;

        [System.Xml.Serialization.XmlElement("UniqueID", Order = 10)]
        public ushort UniqueId;

        public static ConfigGlobalSectionXml Convert(ConfigGlobalSection section)
        {
            // A null section throws a NullReferenceException on the first member read.
            return new ConfigGlobalSectionXml
            {
                ConfigBlockId = section.ConfigBlockId,
                ConfigChecksum = section.ConfigChecksum,
                ConfigSizeHigh = section.ConfigSizeHigh,
                ConfigSizeLow = section.ConfigSizeLow,
                DateTimeHigh = section.DateTimeHigh,
                DateTimeLow = section.DateTimeLow,
                Header = ElcbSectionHeaderXml.Convert(section.Header),
                ProgStatus = section.ProgStatus,
                SectionChecksum = section.SectionChecksum,
                UniqueId = section.UniqueId
            };
        }
    }
}
