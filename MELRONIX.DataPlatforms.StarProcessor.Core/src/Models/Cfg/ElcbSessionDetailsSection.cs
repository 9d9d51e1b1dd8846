/*
 * Only Header is written by XmlSerializer. The six start and stop time fields are marked
 * XmlIgnore, so they stay out of the XML.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbSessionDetailsSection
{
    [XmlIgnore] public const int Sizeof = 22;

    [XmlElement("Header", Order = 1)] public ElcbSectionHeader Header;

    [XmlIgnore] public ushort StartDayHour;

    [XmlIgnore] public ushort StartMinSec;

    [XmlIgnore] public ushort StartYearMonth;

    [XmlIgnore] public ushort StopDayHour;

    [XmlIgnore] public ushort StopMinSec;

    [XmlIgnore] public ushort StopYearMonth;
}
