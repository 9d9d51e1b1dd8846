/*
 * Public fields written by XmlSerializer. The Order values, not declaration order, fix the element
 * sequence: Header, CarCtrlID, LogMode, serial high, serial low, ApplicationAreas, then
 * Applications.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbLoggingSection
{
    [XmlElement("ApplicationAreas", Order = 6)]
    public ushort ApplicationAreas;

    [XmlArray("Applications", Order = 7)]
    public List<Application> Applications;

    [XmlElement("CarCtrlID", Order = 2)] public ushort CarCtrlId;

    [XmlElement("Header", Order = 1)] public ElcbSectionHeader Header;

    [XmlElement("LogMode", Order = 3)] public ushort LogMode;

    [XmlElement("UnitSerialNumberHigh", Order = 4)]
    public ushort UnitSerialNumberHigh;

    [XmlElement("UnitSerialNumberLow", Order = 5)]
    public ushort UnitSerialNumberLow;
}
