/*
 * Builds the XML form of a parameter details section from its model. Convert first maps the
 * header, frequency, scaling and flag fields and converts each remote parameter. It then fills
 * applications, locations, app set and group map from the section's AtlasData. As a last pass, a
 * parameter with no rational, table or text conversion borrows a matching rational conversion from
 * another parameter in the list. The Order values put Header first and GroupMap last.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

public class ConfigParameterDetailsSectionXml
{
    [XmlArray(Order = 6)]
    [XmlArrayItem("Application")]
    public List<ParameterDetailsApplicationXml> Applications { get; set; }

    [XmlArray(Order = 8)]
    [XmlArrayItem("App")]
    public List<AppSetXml> AppSet { get; set; }

    [XmlElement(Order = 3)]
    public double BaseScalingUnit { get; set; }

    [XmlArray(Order = 9)]
    [XmlArrayItem("Group")]
    public List<AtlasGroupMapXml> GroupMap { get; set; }

    [XmlElement(Order = 1)]
    public ElcbSectionHeaderXml Header { get; set; }

    [XmlArray(Order = 7)]
    [XmlArrayItem("Path")]
    public string[] Locations { get; set; }

    [XmlElement(Order = 2)]
    public uint MaxFrequency { get; set; }

    [XmlArray(Order = 5)]
    [XmlArrayItem("RemoteParam")]
    public List<RemoteParameterXml> ParamList { get; set; }

    [XmlElement("bParamsRequirePgv", Order = 4)]
    public bool ParamsRequirePgv { get; set; }


    public static ConfigParameterDetailsSectionXml Convert(ConfigParameterDetailsSection section)
    {
        var sectionXml = new ConfigParameterDetailsSectionXml
        {
            Header = ElcbSectionHeaderXml.Convert(section.Header),
            MaxFrequency = section.MaxFrequency,
            BaseScalingUnit = section.BaseScalingUnit,
            ParamsRequirePgv = section.ParamsRequirePgv,
            ParamList = section.ParamList.Select(RemoteParameterXml.Convert).ToList()
        };
        sectionXml.Applications = CreateParameterDetailsApplicationXmls(section.AtlasData);
        sectionXml.Locations = section.AtlasData.Directories;
        sectionXml.AppSet = AppSetXml.Convert(section.AtlasData.AppSet);
        sectionXml.GroupMap = section.AtlasData.AtlasGroupsMap.Select(AtlasGroupMapXml.Convert)
            .ToList();
        // Must run after ParamList is built, because it searches that same list for the
        // conversions to borrow.
        AddMissingRationalConversions(sectionXml.ParamList);
        return sectionXml;
    }

    private static void AddMissingRationalConversions(List<RemoteParameterXml> remoteParameterXmls)
    {
        // Lazy sequence that is enumerated anew on each lookup. Conversions assigned during the
        // loop join it, but any such conversion carries a name already present.
        var rationalConvs = remoteParameterXmls.Select(x => x.RationalConv).Where(x => x != null);
        foreach (var remoteParameterXml in remoteParameterXmls)
        {
            if (remoteParameterXml.RationalConv == null && 
                remoteParameterXml.TableConv == null && 
                remoteParameterXml.TextConv == null)
            {
                // Example: a parameter whose Conversion is "C1" and that has none of its own gets
                // the first RationalConv named "C1" in list order. If there is none, it stays
                // null.
                var conv = rationalConvs.FirstOrDefault(x => x.Name.Equals(remoteParameterXml.Parameter.Conversion));
                remoteParameterXml.RationalConv = conv;
            }
        }
    }

    private static List<ParameterDetailsApplicationXml> CreateParameterDetailsApplicationXmls(AtlasData atlasData)
    {
        // Each CommsPaths entry becomes one Application. The key is written as 0x plus at least
        // four upper-case hex digits, so key 26 gives "0x001A".
        return atlasData.CommsPaths.Select(x => new ParameterDetailsApplicationXml
        {
            App = $"0x{x.Key:X4}",
            CommsPath = x.Value
        })
            .ToList();
    }
}
