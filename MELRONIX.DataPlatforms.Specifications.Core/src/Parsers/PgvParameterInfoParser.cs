/*
 * Turns one configuration text into header, controller, error, event, group and per-parameter
 * records. The injected reader yields a config object, and header fields from it feed every later
 * step: the app name suffixes identifiers and keys, and the comms path picks the controllers' byte
 * order. Error definitions, conversions, controller row data and channels grouped by address and
 * controller are built once. Each parameter record then draws on them. Parse and
 * ParseWithCommsPath share one path; ParseHeader reads only the header.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Mappers;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Parsers;

public class PgvParameterInfoParser : IPgvParameterInfoParser
{
    /// <summary>
    /// Used by every call; its result is cast to PgvConfigObject, so any other returned type throws
    /// InvalidCastException.
    /// </summary>
    private readonly IPgvConfigFileReader configFileReader;

    public PgvParameterInfoParser(IPgvConfigFileReader configFileReader)
    {
        this.configFileReader = configFileReader;
    }

    /// <summary>
    /// An empty comms path makes ParseInternal fall back to the header's first comms path, and an
    /// empty config array leaves the address lookup empty.
    /// </summary>
    public PgvParsingResultInfo Parse(string input) => this.ParseInternal(input, string.Empty, cfgParameterInfos: []);

    /// <summary>
    /// Unlike ParseInternal, this passes an empty comms path with no fallback to the header's comms
    /// paths.
    /// </summary>
    public PgvHeaderInfo ParseHeader(string input)
    {
        var pgvObject = (PgvConfigObject)this.configFileReader.ReadHeader(input);
        return ExtractHeaderInfo(pgvObject, string.Empty);
    }

    /// <summary>
    /// A null or empty commsPath here still falls back to the header's first comms path.
    /// </summary>
    public PgvParsingResultInfo ParseWithCommsPath(
        string input,
        string commsPath,
        ParameterInfo[] cfgParameterInfos)
    {
        return this.ParseInternal(input, commsPath, cfgParameterInfos);
    }

    private PgvParsingResultInfo ParseInternal(
        string input,
        string commsPath,
        ParameterInfo[] cfgParameterInfos)
    {
        var pgvObject = (PgvConfigObject)this.configFileReader.Read(input);

        // Fallback order: the caller's path, then the first header comms path if the array is
        // non-empty and that entry is non-null, else empty. The chosen value also decides the byte
        // order in GetControllerInfos.
        if (string.IsNullOrEmpty(commsPath))
        {
            commsPath = pgvObject.Pgv.Header.AppSet.CommsPaths is { Length: > 0 }
                        && pgvObject.Pgv.Header.AppSet.CommsPaths[0] is not null
                ? pgvObject.Pgv.Header.AppSet.CommsPaths[0]
                : string.Empty;
        }

        var pgvHeaderInfo =
            ExtractHeaderInfo(
                pgvObject,
                commsPath);

        // Both dictionaries are keyed by holder identifier plus ":" and the app name, the same
        // form built for each parameter below.
        var (curErrorDefinitions, logErrorDefinitions) = GetErrorDefinitions(pgvObject, pgvHeaderInfo.AppName, pgvHeaderInfo.AppId, pgvHeaderInfo.VersionId);

        var conversionInfoMapper = new ConversionInfoMapper();
        // Keyed by conversion name; a later conversion with the same name overwrites an earlier
        // one.
        var enumConversions =
            new Dictionary<string, IBaseConversionInfo>(pgvObject.Pgv.Body.ParamsDescription.Conversions.Count);
        foreach (var conversion in pgvObject.Pgv.Body.ParamsDescription.Conversions)
        {
            enumConversions[conversion.Name] = conversionInfoMapper.Map(conversion);
        }

        var controllerInfos = GetControllerInfos(pgvObject, commsPath);

        // Events are mapped against the finished conversions dictionary, so conversions must be
        // built first.
        var eventMapper = new EventDescriptionInfoMapper(enumConversions, pgvHeaderInfo.AppName, pgvHeaderInfo.VersionId);
        var eventDescriptions = new List<EventDescriptionInfo>(pgvObject.Pgv.Body.ParamsDescription.EventsDescription.EventsMap.Count);
        foreach (var ecuEvent in pgvObject.Pgv.Body.ParamsDescription.EventsDescription.EventsMap)
        {
            eventDescriptions.Add(eventMapper.Map(ecuEvent));
        }

        // Entries with address and location both zero are dropped; duplicate pairs among the rest
        // throw.
        var cfgParamInfoByAddressAndController =
            CfgParamInfoDictionaryMapper.MapByAddressAndControllerId(cfgParameterInfos);
        var channelGroupedByAddressAndControllerKeyDictionary =
            new Dictionary<(uint Address, byte ControllerId), List<StarProcessor.Ecu.Models.ChannelInfo>>();

        // Groups channels by address and controller, keeping their read order within each group,
        // so the channel factory can find every channel for a parameter by one key.
        foreach (var pgvChannelInfo in pgvObject.ChannelInfos)
        {
            var key =
                (pgvChannelInfo.ChannelAddress.Address,
                    pgvChannelInfo.ChannelAddress.ControllerId);

            if (!channelGroupedByAddressAndControllerKeyDictionary.TryGetValue(key, out var group))
            {
                group = new List<StarProcessor.Ecu.Models.ChannelInfo>();
                channelGroupedByAddressAndControllerKeyDictionary[key] = group;
            }

            group.Add(pgvChannelInfo);
        }

        var sourceGroups =
            pgvObject.Pgv.Body.ParamsDescription.ParamGroups;

        var mappedGroups = new Dictionary<string, ParamGroup>(capacity: sourceGroups.Count);

        foreach (var keyValuePair in sourceGroups)
        {
            var originalPgId = keyValuePair.Key;
            var original = keyValuePair.Value;

            // Keys and identifiers get ":" plus the app name, matching the suffix used for error
            // and parameter identifiers. For group "PG1" in app "A" the key becomes "PG1:A". Child
            // group references get the same suffix. Params is assigned as is and keeps unsuffixed
            // identifiers.
            mappedGroups[originalPgId + ":" + pgvHeaderInfo.AppName] = new ParamGroup
            {
                Comment = original.Comment,
                CreatedBy = original.CreatedBy,
                IdObject = new IdObject
                {
                    AppId = original.IdObject.AppId,
                    Identifier = original.IdObject.Identifier + ":" + pgvHeaderInfo.AppName,
                    Location = original.IdObject.Location,
                    OriginalIdentifier = original.IdObject.OriginalIdentifier + ":" + pgvHeaderInfo.AppName,
                    Type = original.IdObject.Type
                },
                Name = original.Name,
                ParamGroups = original.ParamGroups
                    .Select(y => new IdObject
                    {
                        AppId = y.AppId,
                        Identifier = y.Identifier + ":" + pgvHeaderInfo.AppName,
                        Location = y.Location,
                        OriginalIdentifier = y.OriginalIdentifier + ":" + pgvHeaderInfo.AppName,
                        Type = y.Type
                    })
                    .ToList(),
                Params = original.Params,
                UserReadOnlyDataState = original.UserReadOnlyDataState
            };
        }

        var pgvParameterInfos = new List<PgvParameterInfo>(pgvObject.Pgv.Body.ParamsDescription.Params.Count);
        var ecuParams =
            pgvObject.Pgv.Body.ParamsDescription.Params.Select(ecuParamKvp => ecuParamKvp.Value);

        foreach (var pgvParameterRow in ecuParams)
        {
            var assocErrorDefinitionsInfo =
                new List<ErrorDefinitionsInfo>();

            // Built in the same form as the error keys, so an error item attaches to the parameter
            // whose identifier equals its current or logged holder identifier.
            var identifier =
                pgvParameterRow.MeasParam.IdObject.Identifier + ":" + pgvHeaderInfo.AppName;

            // Current-error definitions come first, then logged ones. A parameter named as both
            // holders of one item receives that definition twice.
            if (curErrorDefinitions.TryGetValue(identifier, out var errors))
            {
                assocErrorDefinitionsInfo.AddRange(errors);
            }

            if (logErrorDefinitions.TryGetValue(
                    identifier,
                    out var logErrors))
            {
                assocErrorDefinitionsInfo.AddRange(logErrors);
            }

            // Every parameter record shares the same conversions and controller dictionaries, and
            // its channels come from the two address-and-controller lookups.
            pgvParameterInfos.Add(
                new PgvParameterInfo(
                    input,
                    pgvParameterRow,
                    pgvHeaderInfo.AppName,
                    pgvHeaderInfo.AppId,
                    pgvHeaderInfo.VersionId,
                    assocErrorDefinitionsInfo,
                    enumConversions,
                    controllerInfos,
                    ChannelInfoFactory.Create(pgvParameterRow, cfgParamInfoByAddressAndController,
                        channelGroupedByAddressAndControllerKeyDictionary)
                    ));
        }

        // Controller lists are flattened across controllers. Errors come from the current-holder
        // dictionary only, where each error item appears exactly once.
        return new PgvParsingResultInfo(
            pgvHeaderInfo,
            controllerInfos.Values.SelectMany(x => x).ToList(),
            pgvParameterInfos,
            eventDescriptions,
            curErrorDefinitions.Values.SelectMany(x => x).ToList(),
            mappedGroups);
    }

    /// <summary>
    /// Only the first entry of AppIds, AppNames and ProgVersIds is read, so an empty collection
    /// throws.
    /// </summary>
    private static PgvHeaderInfo ExtractHeaderInfo(PgvConfigObject pgvObject, string commsPath)
    {
        var appId = pgvObject.Pgv.Header.AppSet.AppIds[0];
        var appName = pgvObject.Pgv.Header.AppSet.AppNames[0];
        // ProgVersIds[0] packs major in the upper 16 bits and minor in the lower: 0x00030002 gives
        // major 3, minor 2.
        var major = (ushort)(pgvObject.Pgv.Header.AppSet.ProgVersIds[0] >> 16);
        var minor = (ushort)pgvObject.Pgv.Header.AppSet.ProgVersIds[0];
        var ownerId = pgvObject.Pgv.Header.OwnerId;
        var codeIdMapper = new CodeIdMapper();
        var controllerCodeInfoDictionary = new Dictionary<string, ControllerCodeIdInfo>();

        // A controller listed by several binary images keeps the code id of the last one.
        foreach (var binaryImage in pgvObject.Pgv.Header.ProgramBinaryBuffer.BinaryImages)
        {
            foreach (var controllerId in binaryImage.ControllerIds)
            {
                controllerCodeInfoDictionary[controllerId] = codeIdMapper.Map(binaryImage.ControllerCodeId);
            }
        }

        // True only when at least one binary image lists a controller id; images without
        // controllers don't count.
        bool hasProgramBinaryBuffer = controllerCodeInfoDictionary.Count > 0;
        var pgvHeaderInfo = new PgvHeaderInfo(appId, appName, major,
            minor, hasProgramBinaryBuffer, controllerCodeInfoDictionary, commsPath, ownerId);
        return pgvHeaderInfo;
    }

    /// <summary>
    /// Each error item is added once to the current-holder list and once to the logged-holder list,
    /// keyed by holder identifier plus ":" and the app name.
    /// </summary>
    private static (Dictionary<string, List<ErrorDefinitionsInfo>> Cur, Dictionary<string, List<ErrorDefinitionsInfo>> Log) GetErrorDefinitions(PgvConfigObject pgvObject, string appName, ushort appId, ushort versionId)
    {
        var curErrorDefinitions = new Dictionary<string, List<ErrorDefinitionsInfo>>();
        var logErrorDefinitions = new Dictionary<string, List<ErrorDefinitionsInfo>>();
        foreach (var errorGroup in pgvObject.Pgv.Body.ParamsDescription.ErrorGroups)
        {
            foreach (var errorItem in errorGroup.ErrorItems)
            {
                var errorDefinition = new ErrorDefinitionsInfo(
                    appName,
                    appId,
                    versionId,
                    errorItem.OriginalName,
                    errorItem.Name,
                    errorItem.CurErrParamHolder.Identifier,
                    errorItem.LogErrParamHolder.Identifier,
                    errorGroup.Name,
                    errorItem.Description,
                    errorItem.BitNumber);

                var curKey = errorItem.CurErrParamHolder.Identifier + ":" + appName;
                var logKey = errorItem.LogErrParamHolder.Identifier + ":" + appName;

                // Lists are created on first use of a key, so several items sharing a holder
                // collect under one key in read order.
                if (!curErrorDefinitions.TryGetValue(curKey, out var curList))
                {
                    curList = new List<ErrorDefinitionsInfo>();
                    curErrorDefinitions[curKey] = curList;
                }

                if (!logErrorDefinitions.TryGetValue(logKey, out var logList))
                {
                    logList = new List<ErrorDefinitionsInfo>();
                    logErrorDefinitions[logKey] = logList;
                }

                curList.Add(errorDefinition);
                logList.Add(errorDefinition);
            }
        }
        return (curErrorDefinitions, logErrorDefinitions);
    }

    /// <summary>
    /// Groups row data by controller, keeping read order, with each range's end computed as address
    /// plus length.
    /// </summary>
    private static Dictionary<byte, IReadOnlyList<ControllerRowDataInfo>> GetControllerInfos(
        PgvConfigObject pgvObject, string commsPath)
    {
        var groupedByController = new Dictionary<byte, List<ControllerRowDataInfo>>();
        foreach (var rowData in pgvObject.Pgv.Body.ControllerRowData)
        {
            if (!groupedByController.TryGetValue(rowData.Controller, out var list))
            {
                list = new List<ControllerRowDataInfo>();
                groupedByController[rowData.Controller] = list;
            }
            // With Address 0x100 and Length 0x20 the end is 0x120. A comms path containing "vTAG"
            // (case-sensitive) forces little endian for every controller. Otherwise the raw byte
            // order value is cast to ByteOrder.
            list.Add(new ControllerRowDataInfo(
                rowData.Controller,
                rowData.Address,
                rowData.Address + rowData.Length,
                commsPath.Contains("vTAG")
                    ? ByteOrder.LittleEndian
                    : (ByteOrder)rowData.ByteOrder));
        }

        // freeze to IReadOnlyList<ControllerRowDataInfo>
        var controllerInfos = groupedByController.ToDictionary(
            x => x.Key,
            x => (IReadOnlyList<ControllerRowDataInfo>)x.Value);
        return controllerInfos;
    }
}
