/*
 * Maps a channel configuration section into XML. It writes the section header, the MaxChannels and
 * MaxEvents limits, and then the channel list, with each channel converted by ChannelXml.Convert.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class ConfigChannelSectionXml
    {
        /// <summary>
        /// Declared first, but Order 4 writes the channel list after the header and both limits.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Channels", Order = 4)]
        [System.Xml.Serialization.XmlArrayItem("Channel")]
        public List<ChannelXml> Channels;

        [System.Xml.Serialization.XmlElement("Header", Order = 1)]
        public ElcbSectionHeaderXml Header;

        [System.Xml.Serialization.XmlElement("MaxChannels", Order = 2)]
        public ushort MaxChannels;

        [System.Xml.Serialization.XmlElement("MaxEvents", Order = 3)]
        public ushort MaxEvents;

        public static ConfigChannelSectionXml Convert(ConfigChannelSection section)
        {
            return new ConfigChannelSectionXml
            {
                Channels = section.Channels.Select(ChannelXml.Convert).ToList(),
                Header = ElcbSectionHeaderXml.Convert(section.Header),
                MaxChannels = section.MaxChannels,
                MaxEvents = section.MaxEvents
            };
        }
    }
}
