/*
 * One Application entry whose App and CommsPath values are written as XML attributes.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

public class ParameterDetailsApplicationXml
{

    [XmlAttribute]
    public string App { get; set; }

    [XmlAttribute]
    public string CommsPath { get; set; }
}
