/*
 * Turns an AppSet's parallel arrays into one App element per application, with ID, Name, Version
 * and Build written in that order.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class AppSetXml
{
    [XmlElement("Build", Order = 4)]
    public string? Build { get; set; }

    [XmlElement("ID", Order = 1)]
    public string? Id { get; set; }

    [XmlElement(Order = 2)]
    public string? Name { get; set; }

    [XmlElement("Version", Order = 3)]
    public string? Version { get; set; }

    public static List<AppSetXml> Convert(AppSet appSet)
    {
        List<AppSetXml> setXmls = [];

        // The loop runs over AppIds only, while ProgVersIds and AppNames use the same index i, so
        // both must be at least as long as AppIds.
        for (int i = 0; i < appSet.AppIds.Length; i++)
        {
            // GetHiLo splits the combined program version into two ushort parts: the first becomes
            // Version and the second becomes Build. Each is written as four uppercase hex digits
            // with no 0x prefix, whereas Id gets one, e.g. app ID 0x12 becomes "0x0012".
            MinWinDefH.GetHiLo(appSet.ProgVersIds[i], out ushort appMainVersion, out ushort appSubVersion);
            setXmls.Add(
                new AppSetXml
                {
                    Id = $"0x{appSet.AppIds[i]:X4}",
                    Name = appSet.AppNames[i],
                    Version = appMainVersion.ToString("X4"),
                    Build = appSubVersion.ToString("X4")
                }
            );
        }

        return setXmls;
    }
}
