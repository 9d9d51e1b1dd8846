/*
 * Turns one keyed parameter group from the configuration model into an XML-serializable group
 * entry. AtlasGroupMapXml.Convert copies the key, the read-only state and the descriptive text. It
 * writes the numeric id fields as "0x" hex text. It then sends every member parameter and nested
 * group through AtlasGroupMapItemXml.Convert, which reduces each id to an AppId/Identifier pair.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    public class AtlasGroupMapXml
    {
        /// <summary>
        /// The Order values, not declaration order, fix the element sequence: Key,
        /// UserReadOnlyDataState, AppId, Type, Location, Identifier, Name, CreatedBy, Comment,
        /// Parameters, ParamGroups.
        /// </summary>
        [XmlElement("AppId", Order = 3)]
        public string AppId { get; set; }

        [XmlElement("Comment", Order = 9)]
        public string Comment { get; set; }

        [XmlElement("CreatedBy", Order = 8)]
        public string CreatedBy { get; set; }

        [XmlElement("Identifier", Order = 6)]
        public string Identifier { get; set; }

        [XmlElement("Key", Order = 1)]
        public string Key { get; set; }

        [XmlElement("Location", Order = 5)]
        public string Location { get; set; }

        [XmlElement("Name", Order = 7)]
        public string Name { get; set; }

        [XmlArray("Parameters", Order = 10)]
        [XmlArrayItem("Parameter")]
        public List<AtlasGroupMapItemXml> Parameters { get; set; }

        [XmlArray("ParamGroups", Order = 11)]
        [XmlArrayItem("Group")]
        public List<AtlasGroupMapItemXml> ParamGroups { get; set; }

        [XmlElement("Type", Order = 4)]
        public string Type { get; set; }

        [XmlElement("UserReadOnlyDataState", Order = 2)]
        public byte UserReadOnlyDataState { get; set; }

        public static AtlasGroupMapXml Convert(SerializableKeyValuePair<string, ParamGroup> stringParamGroup)
        {
            // AppId is padded to four uppercase hex digits and Type and Location to eight, so
            // AppId 26 becomes "0x001A" and Location 255 becomes "0x000000FF".
            return new AtlasGroupMapXml
            {
                Key = stringParamGroup.Key,
                UserReadOnlyDataState = stringParamGroup.Value.UserReadOnlyDataState,
                AppId = $"0x{stringParamGroup.Value.IdObject.AppId:X4}",
                Type = $"0x{stringParamGroup.Value.IdObject.Type:X8}",
                Location = $"0x{stringParamGroup.Value.IdObject.Location:X8}",
                Identifier = stringParamGroup.Value.IdObject.Identifier,
                Name = stringParamGroup.Value.Name,
                CreatedBy = stringParamGroup.Value.CreatedBy,
                Comment = stringParamGroup.Value.Comment,
                Parameters = stringParamGroup.Value.Params.Select(AtlasGroupMapItemXml.Convert).ToList(),
                ParamGroups = stringParamGroup.Value.ParamGroups.Select(AtlasGroupMapItemXml.Convert).ToList()
            };
        }
    }

    public class AtlasGroupMapItemXml
    {
        /// <summary>
        /// Both members are attributes, so each entry renders as a single element such as Parameter
        /// AppId="0x001a" Identifier="...".
        /// </summary>
        [XmlAttribute("AppId")]
        public string AppId { get; set; }

        [XmlAttribute("Identifier")]
        public string Identifier { get; set; }

        public static AtlasGroupMapItemXml Convert(IdObject idObject)
        {
            var retVal = new AtlasGroupMapItemXml()
            {
                AppId = $"0x{idObject.AppId:x4}",
                Identifier = idObject.Identifier
            };

            return retVal;
        }
    }
}
