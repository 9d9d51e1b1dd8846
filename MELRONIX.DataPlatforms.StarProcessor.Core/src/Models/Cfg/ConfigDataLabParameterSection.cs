/*
 * Extends the parameter section with a base exponent, channel offset, frequency base units,
 * processing ticks and validation failures, all kept out of XML by XmlIgnore.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

//FRQN
public class ConfigDataLabParameterSection : ElcbParameterSection
{
    [XmlIgnore]
    public ushort BaseExponent { get; set; }

    [XmlIgnore]
    public int ChannelOffset { get; set; }

    [XmlIgnore]
    public uint FreqBaseUnits { get; set; }

    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }

    [XmlIgnore]
    public List<ValidationFailure> ValidationFailures { get; set; } = new();
}
