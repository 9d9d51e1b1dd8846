/*
 * Internal record of one section's place and identity: start offset, length, checksum, section
 * type and parsed header, plus processing time that is ignored in XML.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

internal class ConfigSectionHeader
{
    public ushort Checksum { get; set; }
    public ElcbSectionHeader? Header { get; set; }
    public long Length { get; set; }
    public long StartOffset { get; set; }

    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }

    public ElcbSectionIdentiferType Type { get; set; }
}
