/*
 * Root type serialized as the Cfg element. It holds the file name without extension, the config
 * id, and the global, logging, channel, parameter, session details, parameter details, CAN
 * parameter and virtual parameter sections, in the order their Order values give.
 */
using System;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

[Serializable]
[XmlRoot("Cfg")]
public class ConfigXml
{
    [XmlElement("CANParameters", Order = 9)]
    public ConfigCanParameterSectionXml CanParameters { get; set; }

    [XmlElement(Order = 5)]
    public ConfigChannelSectionXml ChannelSection { get; set; }

    /// <summary>
    /// ConfigId and ConfigIdHex are separate properties, and this type does nothing to keep them
    /// consistent.
    /// </summary>
    [XmlElement("ConfigIdFromFileName", Order = 2)]
    public ulong ConfigId { get; set; }

    [XmlElement("FileNameWithoutExtension", Order = 1)]
    public string ConfigIdHex { get; set; }

    [XmlElement(Order = 3)]
    public ConfigGlobalSectionXml GlobalSection { get; set; }

    [XmlElement(Order = 4)]
    public ConfigLoggingSectionXml LoggingSection { get; set; }

    [XmlElement(Order = 8)]
    public ConfigParameterDetailsSectionXml ParameterDetails { get; set; }

    [XmlElement(Order = 6)]
    public ConfigDataLabParameterSectionXml ParameterSection { get; set; }

    [XmlElement("SessionDetailsSection", Order = 7)]
    public ConfigSessionDetailsSectionXml SessionDetailsSectionXml { get; set; }

    [XmlElement("VirtualParameters", Order = 10)]
    public ConfigVirtualParameterSectionXml VirtualParameterSectionXml { get; set; }
}
