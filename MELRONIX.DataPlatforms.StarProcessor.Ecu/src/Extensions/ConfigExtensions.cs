/*
 * Reads the application set of a config's parameter details section into two forms: a map from app
 * name to fully qualified ID, and an array of ProgramVersionInfo records. Both walk the parallel
 * AppNames, AppIds and ProgVersIds arrays by index. Both take the program ID from the top 16 bits
 * of each version ID. The map also gains CAN, virtual and input-signal pseudo-applications keyed
 * to the config ID, but only where no real app uses those names. The records add comms paths,
 * program code maps and a directory entry matching each app's .pgv file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Constants;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

public static class ConfigExtensions
{
    /// <summary>
    /// The section is cast directly to ParameterDetailsSectionCArchive, so any other section type
    /// throws InvalidCastException. If an app name appears twice, the later index overwrites the
    /// earlier one.
    /// </summary>
    public static Dictionary<string, uint> GetApplicationNamesToFullyQualifiedIds(this Config config)
    {
        var dictionary = new Dictionary<string, uint>();

        for (int i = 0; i < ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppNames.Length; i++)
        {
            var appName = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppNames[i];
            var appId = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppIds[i];
            // Example: a version ID of 0x12AB0003 gives 0x12AB here, and the lower 16 bits are
            // dropped. MakeLong gets this program ID first and the app ID second.
            // GetPgvConfigurationIdentity reads them back as program ID from the low half and app
            // ID from the high half.
            var versionHigh = (ushort)(((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.ProgVersIds[i] >> 16);
            var fullyQualifiedAppId = (uint)MinWinDefH.MakeLong(versionHigh, appId);
            dictionary[appName] = fullyQualifiedAppId;
        }

        // Populate pseudo-applications if required.
        if (!dictionary.ContainsKey(ParameterConstants.CanParametersAppName))
        {
            // Each missing pseudo-application gets the config ID cast to uint, so when all three
            // are added they share one ID value.
            dictionary[ParameterConstants.CanParametersAppName] = (uint)config.ConfigId;
        }

        if (!dictionary.ContainsKey(ParameterConstants.VirtualParametersAppName))
        {
            dictionary[ParameterConstants.VirtualParametersAppName] = (uint)config.ConfigId;
        }

        if (!dictionary.ContainsKey(ParameterConstants.InputSignalParametersAppName))
        {
            dictionary[ParameterConstants.InputSignalParametersAppName] = (uint)config.ConfigId;
        }

        return dictionary;
    }

    public static ProgramVersionInfo[] GetReferencedPgvInfos(this Config config)
    {
        // There is one record per app name. AppIds and ProgVersIds are read with the same index,
        // so they need at least as many entries as AppNames. Shorter CommsPaths or ProgCodeIdMaps
        // only yield null fields.
        var results = new ProgramVersionInfo[((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppNames.Length];

        var appNames = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppNames;
        var appIds = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppIds;
        var versionIds = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.ProgVersIds;
        var commsPaths = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.CommsPaths;
        var programCodeIdMaps = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.ProgCodeIdMaps;
        var directories = ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.Directories;

        for (int i = 0; i < ((ParameterDetailsSectionCArchive)config.ParameterDetailsSection).AtlasData.AppSet.AppNames.Length; i++)
        {
            var programVersionId = versionIds[i];
            // Example: version ID 0x12AB0003 gives the file name 12ab.pgv.
            var fileName = GetPgvName(programVersionId).ToLowerInvariant() + ".pgv";
            // Takes the first directory entry whose lowercased text ends with that file name. With
            // no directories, or no match, the hint is null.
            var pathHint = directories?.FirstOrDefault(x => x.ToLowerInvariant().EndsWith(fileName)); // Will be fully qualified path.

            var programVersionInfo = new ProgramVersionInfo(
                appName: appNames[i],
                appId: appIds[i],
                programVersionId: versionIds[i],
                commsPath: commsPaths.Length <= i ? null : commsPaths[i],
                programCodeIdMaps: programCodeIdMaps.Count <= i ? null : programCodeIdMaps[i].ToDictionary(x => x.Key, x => x.Value),
                pathHint: pathHint);

            results[i] = programVersionInfo;
        }

        return results;
    }

    /// <summary>
    /// Same derivation as ProgramVersionInfo.Name: the upper 16 bits as uppercase hex with no
    /// padding, so 0x00AB0000 gives AB.
    /// </summary>
    private static string GetPgvName(uint programVersionId)
    {
        var versionHigh = (ushort)(programVersionId >> 16);
        return versionHigh.ToString("X");
    }

    /// <summary>
    /// Immutable per-application record. ProgramId, Name and FullyQualifiedId are derived in the
    /// constructor from the version and app IDs rather than passed in.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name}, {AppName} ({AppId})")]
    public class ProgramVersionInfo
    {
        internal ProgramVersionInfo(string appName, ushort appId, uint programVersionId, string commsPath, IReadOnlyDictionary<string, ControllerCodeId> programCodeIdMaps, string pathHint)
        {
            AppName = appName;
            AppId = appId;
            ProgramVersionId = programVersionId;
            CommsPath = commsPath;
            ProgramCodeIdMaps = programCodeIdMaps;
            ProgramId = (ushort)(programVersionId >> 16);
            Name = ProgramId.ToString("X");
            PathHint = pathHint;
            FullyQualifiedId = (uint)MinWinDefH.MakeLong(ProgramId, appId);
        }

        public string AppName { get; }

        public string PathHint { get; }

        public ushort AppId { get; }

        public uint ProgramVersionId { get; }

        public ushort ProgramId { get; }

        public uint FullyQualifiedId { get; }

        public IReadOnlyDictionary<string, ControllerCodeId> ProgramCodeIdMaps { get; }

        public string CommsPath { get; }

        public string Name { get; }
    }
}
