/*
 * Two XML mapping types: a section header of four 16-bit values, and parameter info for a
 * controller location and address. Each has a static Convert that copies from its model type.
 * ParameterInfoXml also converts its block types and channel rates through their own Convert
 * methods.
 */
using System;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

[Serializable]
public class ElcbSectionHeaderXml
{
    /// <summary>
    /// Id and the two offsets are public fields rather than properties, and XmlSerializer writes
    /// both kinds. Order puts OffsetHigh, OffsetLow and Id before Version.
    /// </summary>
    [XmlElement("wID", Order = 3)] public ushort Id;

    [XmlElement("wOffsetHigh", Order = 1)] public ushort OffsetHigh;

    [XmlElement("wOffsetLow", Order = 2)] public ushort OffsetLow;

    [XmlElement("wVersion", Order = 4)] public ushort Version { get; set; }


    public static ElcbSectionHeaderXml Convert(ElcbSectionHeader header)
    {
        return new ElcbSectionHeaderXml
        {
            Id = header.Id,
            OffsetHigh = header.OffsetHigh,
            OffsetLow = header.OffsetLow,
            Version = header.Version
        };
    }
}

[Serializable]
public class ParameterInfoXml
{
    /// <summary>
    /// These initializers give non-null defaults to instances created without Convert.
    /// </summary>
    [XmlElement("BlockTypes", Order = 5)] public BlockTypeXml BlockTypes = new BlockTypeXml();

    [XmlElement("Address", Order = 3)] public string Address;

    [XmlElement("ChannelRates", Order = 4)]
    public ChannelRatesXml ChannelRates = new ChannelRatesXml();

    [XmlElement("Controller", Order = 2)] public ushort Location;

    [XmlElement("TypeLocation", Order = 1)]
    public ushort TypeLocation;

    public static ParameterInfoXml Convert(ParameterInfo parameterInfo)
    {
        // Address gets 0x plus at least eight upper-case hex digits, so 4096 becomes "0x00001000".
        return new ParameterInfoXml
        {
            Address = $"0x{parameterInfo.Address:X8}",
            BlockTypes = BlockTypeXml.Convert(parameterInfo.BlockTypes),
            ChannelRates = ChannelRatesXml.Convert(parameterInfo.ChannelRates),
            Location = parameterInfo.Location,
            TypeLocation = parameterInfo.TypeLocation
        };
    }
}
