/*
 * Reads the logging section: five words for the controller id, log mode, the two serial-number
 * halves and the application count, then one entry per application, whose width depends on the
 * header version.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigLoggingSectionSerialiser : IConfigLoggingSectionSerialiser
{
    public ConfigLoggingSection Deserialise(StarBinaryReader reader, ElcbSectionHeader header)
    {
        // The null check comes before any read, so a null header leaves the reader position
        // unchanged.
        if (header == null)
        {
            throw new ArgumentNullException(nameof(header));
        }

        Stopwatch stopWatch = Stopwatch.StartNew();
        var retVal = new ConfigLoggingSection()
        {
            Header = header,
            CarCtrlId = reader.ReadUInt16(),
            LogMode = reader.ReadUInt16(),
            UnitSerialNumberHigh = reader.ReadUInt16(),
            UnitSerialNumberLow = reader.ReadUInt16(),
            ApplicationAreas = reader.ReadUInt16()
        };

        retVal.Applications = ReadApplications(reader, retVal.ApplicationAreas, header.Version);
        retVal.TimeToProcessInTicks = stopWatch.ElapsedTicks;
        return retVal;
    }

    /// <summary>
    /// Under version 0x00 each entry is one word holding only the version, and Id is set to 0;
    /// under any other version each entry is two words, id then version. For example, three
    /// applications read six words under version 1 and three words under version 0.
    /// </summary>
    private static List<Application> ReadApplications(StarBinaryReader reader, int wApplicationAreas, int headerVersion)
    {
        var list = new List<Application>();
        for (int index = 0; index < wApplicationAreas; index++)
        {
            if (headerVersion == 0x00)
            {
                ushort applicationVersion = reader.ReadUInt16();
                list.Add(new Application()
                {
                    Version = applicationVersion,
                    Id = 0
                });
            }
            else
            {
                ushort applicationId = reader.ReadUInt16();
                ushort applicationVersion = reader.ReadUInt16();

                list.Add(new Application()
                {
                    Version = applicationVersion,
                    Id = applicationId
                });
            }
        }

        return list;
    }
}
