/*
 * XmlSerializer writes Conversions, then Parameters (the MeasParams list), then GroupMap, as the
 * Order values set. Each GroupMap item is named Group and pairs a string key with a ParamGroup.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class VirtualParameterSectionCArchive
{
    [XmlArray("Conversions", Order = 1)]
    public List<Common.Conversion> Conversions { get; set; }

    [XmlArray("GroupMap", Order = 3)]
    [XmlArrayItem("Group")]
    public List<SerializableKeyValuePair<string, ParamGroup>> GroupMap { get; set; }

    [XmlArray("Parameters", Order = 2)]
    public List<MeasParam> MeasParams { get; set; }
}
