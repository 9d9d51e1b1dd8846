/*
 * Gathers the conversions, an interface data blob, parameter groups and named ECU parameters for
 * one section; location type, original name, parameter type and schema are XML-ignored.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class ParameterDescriptions
{
    /// <summary>
    /// Each conversion is written as a repeated ConvRules element, with no wrapper.
    /// </summary>
    [XmlElement("ConvRules")]
    public List<Conversion>? Conversions { get; set; }

    public IfDataBlob? IfDataBlob { get; set; }

    [XmlIgnore]
    public uint LocationType { get; set; }

    [XmlIgnore]
    public string? OriginalName { get; set; }

    [XmlIgnore]
    public ulong ParamType { get; set; }

    public List<SerializableKeyValuePair<string, ParamGroup>>? ParamGroups { get; set; }

    public List<SerializableKeyValuePair <string, EcuParam>>? Params { get; set; }

    [XmlIgnore]
    public ushort Schema { get; set; }
}
