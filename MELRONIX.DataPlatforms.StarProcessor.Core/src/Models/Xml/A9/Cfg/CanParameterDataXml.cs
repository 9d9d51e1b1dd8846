using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    /// <summary>
    /// XML form of the CAN parameter descriptions, with conversions written before parameters.
    /// </summary>
    public class CanParameterDataXml
    {
        /// <summary>
        /// The element name of each conversion follows its runtime type; a plain ConvXml is written
        /// as Uncategorized.
        /// </summary>
        [XmlArray("ConvRules", Order = 1)]
        [XmlArrayItem("RationalFunction", Type = typeof(RationalConvXml))]
        [XmlArrayItem("TextEnum", Type = typeof(TextConvXml))]
        [XmlArrayItem("TableEnum", Type = typeof(TableConvXml))]
        [XmlArrayItem("Uncategorized")]
        public List<ConvXml> Conversions { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlArray("Parameters", Order = 2)]
        [XmlArrayItem("Parameter")]
        public List<ParameterXml> Parameters { get; set; }

        /// <summary>
        /// The Name attribute is always "CAN Parameters"; each parameter is written from its
        /// MeasParam with all three flags false.
        /// </summary>
        public static CanParameterDataXml Convert(ParameterDescriptions parameterDescriptions)
        {
            return new CanParameterDataXml
            {
                Name = "CAN Parameters",
                Conversions = parameterDescriptions.Conversions.Select(ConvXml.Convert).ToList(),
                Parameters = parameterDescriptions.Params.Select(x => ParameterXml.Convert(x.Value.MeasParam, false, false, false)).ToList()
            };
        }
    }


}
