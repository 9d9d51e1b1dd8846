using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

/// <summary>
/// Public fields serialised as attributes Id and Version.
/// </summary>
[Serializable]
public class ApplicationXml
{
    [XmlAttribute]
    public string? Id;

    [XmlAttribute]
    public string? Version;

    public static ApplicationXml Convert(Application app, ElcbSectionHeader header)
    {
        ApplicationXml appXml = new();

        // Copy the values, handling the first file conditions
        if (header.Version == 0)
        {
            // When its version 0... for some reason the versions are swapped
            appXml.Version = "-";
            appXml.Id = $"0x{app.Version:X4}";
        }
        else
        {
            appXml.Version = $"0x{app.Version:X4}";
            appXml.Id = $"0x{app.Id:X4}";
        }

        return appXml;
    }
}
