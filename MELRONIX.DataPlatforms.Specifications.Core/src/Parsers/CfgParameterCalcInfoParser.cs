/*
 * Turns one configuration input into a CfgParsingResultInfo. It reads the config object and
 * derives per-application finding options from its app set, then finds and parses the matching PGV
 * files in parallel. It also collects CAN parameters and merges PGV, CAN and virtual parameter
 * groups into one dictionary, which feeds both the group calc infos and the parameter-to-group
 * matrix. Virtual parameters become expression-based calc infos, and each parameter calc info gets
 * the logged table id found for it, if any. Lookup failures from the PGV file finder are passed on
 * through the parser's own event.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Mappers;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Parsers
{
    /// <summary>
    /// Holds no per-parse state besides its injected collaborators, so all data for a run flows
    /// through locals in Parse and the helper parameters.
    /// </summary>
    internal class CfgParameterCalcInfoParser: ICfgParameterCalcInfoParser
    {
        private readonly IParameterCalcInfoMapper parameterCalcInfoMapper;
        private readonly IVirtualParameterCalcInfoMapper virtualCalcInfoMapper;
        private readonly IConfigFileReader configFileReader;
        private readonly ILogger               logger;
        private readonly IPgvFileFinder        pgvFileFinder;
        private readonly IPgvParameterInfoParser pgvParameterInfoParser;
        private readonly IParameterGroupCalcInfoFactory parameterGroupCalcInfoFactory;
        private readonly IParameterGroupMatrixFactory parameterGroupMatrixFactory;
        private readonly IConversionInfoMapper conversionMapper;
        private readonly IVirtualParameterExpressionBuilder expressionBuilder;
        private readonly IConversionDefinitionToConversionInfoMapper conversionInfoMapper;

        public CfgParameterCalcInfoParser(
            ICfgConfigFileReader configFileReader, 
            IPgvParameterInfoParser pgvParameterInfoParser,
            IParameterCalcInfoMapper parameterCalcInfoMapper, 
            IVirtualParameterCalcInfoMapper virtualCalcInfoMapper,
            IPgvFileFinder pgvFileFinder, 
            IParameterGroupCalcInfoFactory parameterGroupCalcInfoFactory,
            IParameterGroupMatrixFactory parameterGroupMatrixFactory, 
            ILogger logger, 
            IConversionInfoMapper conversionMapper, 
            IVirtualParameterExpressionBuilder expressionBuilder, 
            IConversionDefinitionToConversionInfoMapper conversionInfoMapper)
        {
            this.configFileReader = configFileReader;
            this.pgvParameterInfoParser = pgvParameterInfoParser;
            this.parameterCalcInfoMapper = parameterCalcInfoMapper;
            this.virtualCalcInfoMapper = virtualCalcInfoMapper;
            this.pgvFileFinder = pgvFileFinder;
            this.parameterGroupCalcInfoFactory = parameterGroupCalcInfoFactory;
            this.parameterGroupMatrixFactory = parameterGroupMatrixFactory;
            this.logger = logger;
            this.conversionMapper = conversionMapper;
            this.expressionBuilder = expressionBuilder;
            this.conversionInfoMapper = conversionInfoMapper;

            // Subscribing here means every failure the shared finder reports, including ones
            // raised while another caller uses that finder, is forwarded to this parser's
            // PgvProcessingFailed subscribers.
            pgvFileFinder.PgvFindingFailed += PgvFileFinder_PgvFindingFailed;
        }

        /// <summary>
        /// Raised with this parser as sender and the finder's original event args, unchanged,
        /// whenever the PGV file finder reports a failed lookup.
        /// </summary>
        public event EventHandler<PgvFailedProcessingEventArgs>? PgvProcessingFailed;

        /// <summary>
        /// The order matters: PGV results and CAN parameters must exist before the merged group
        /// dictionary and matrix are built. The matrix must exist before virtual and regular calc
        /// infos are mapped, because both mappers receive it.
        /// </summary>
        public CfgParsingResultInfo Parse(string input)
        {
            // The reader result is cast straight to CfgConfigObject, so an input that yields
            // another config type fails here with an InvalidCastException.
            var configObject = (CfgConfigObject)configFileReader.Read(input);

            var cfgConfigId = configObject.Id;

            var appNameInfoDic    = GetAppNameInfo(configObject);

            // A failure while gathering PGV data is logged inside CreatePgvParameterInfos and
            // yields an empty list, so parsing goes on with CAN and virtual data only.
            var pgvInfos = CreatePgvParameterInfos(appNameInfoDic, ((ElcbParameterSection)configObject.Config.ParameterSection).Parameters);

            // The raw input string is passed on as the file name stored in every CanParameterInfo.
            var canParameter = GetCanParameters(input, configObject);

            // Union drops duplicates by the parameter infos' equality, keeping PGV parameters
            // first and CAN parameters after them.
            var validParams = new List<BaseParameterInfo>(pgvInfos.SelectMany(i => i.PgvParameterInfos).Union<BaseParameterInfo>(canParameter));

            // ToDictionary throws if two PGV results report the same group key.
            var groupDic = pgvInfos.SelectMany(x => x.ParameterGroupInfos).ToDictionary(x => x.Key, x => x.Value);
            var groupCalcInfos = new List<GroupCalcInfo>();

            // Group calc infos are appended in a fixed order: PGV groups first, then CAN groups,
            // then virtual groups.
            var pgvGroupCalcInfos = parameterGroupCalcInfoFactory.Create(groupDic, appNameInfoDic.ToDictionary(x => x.Key, x => x.Value.AppName));

            groupCalcInfos.AddRange(pgvGroupCalcInfos);

            var canGroupDic  = CreateCanParamDic(configObject);

            // Union removes only pairs whose key and group are both equal; a CAN group key that
            // already exists with a different group makes ToDictionary throw an ArgumentException.
            groupDic = groupDic.Union(canGroupDic).ToDictionary(x => x.Key, x => x.Value);

            var canGroupCalcInfos = parameterGroupCalcInfoFactory.CreateCanGroupCalcInfos(canGroupDic);

            groupCalcInfos.AddRange(canGroupCalcInfos);

            var virtualDic = GetVirtualParamGroups(configObject);

            // The same duplicate-key rule applies when the virtual groups are merged in, so group
            // keys must be unique across PGV, CAN and virtual sections.
            groupDic = groupDic.Union(virtualDic).ToDictionary(x => x.Key, x => x.Value);

            var virtualGroupCalcInfos = parameterGroupCalcInfoFactory.CreateVirtualGroupCalcInfos(virtualDic);

            groupCalcInfos.AddRange(virtualGroupCalcInfos);

            //we need to (1) map the paramIdentifier <=> list<group> & (2) collect all the appNames in one list... 
            var paramsToGroups = parameterGroupMatrixFactory.Create(groupDic, appNameInfoDic);

            // Regular parameters are the enabled, non-virtual entries of the details section; the
            // virtuals come from the virtual parameter section.
            GetParameters(configObject, out var validParam, out var validVirtuals);
            var appGroups = appNameInfoDic.Values.Select(a => a.AppName).ToImmutableList();
            // App names are passed in the order of the finding-option dictionary's values.
            var virtualParameterCalcInfos = GetVirtualParameterCalcInfo(virtualCalcInfoMapper, validVirtuals, configObject.Config.VirtualParameterSection, paramsToGroups, appGroups);

            if (virtualParameterCalcInfos.Count == 0 && validVirtuals.Any())  
            {
                logger.Warning("We have valid virtuals but no virtual parameter section... Dana thinks we should never have Virtuals without that section...");
            }

            //Adjust table id if configdata_lab version is 17...
            validParam = AdjustTableIdWithLoggingOffsets(GetConfigDataLabParameterSection(configObject), validParam);

            // The table-id adjustment above must run first. Otherwise version-17 configurations
            // would record table ids without the logging offset.
            var loggedTableIdInfo = GetLoggedTableIdInfo(validParam, appNameInfoDic, pgvInfos, canParameter);

            // Each parameter is paired with at most one logged table entry; SingleOrDefault throws
            // if two entries reference the same info, and a parameter with no entry is mapped with
            // a null table id.
            var parameterCalcInfos = validParams.Select(paramInfo => new
            {
                paramInfo,
                tableInfo = loggedTableIdInfo.SingleOrDefault(i => i.ParameterInfo == paramInfo)
            }).Select(a => parameterCalcInfoMapper.Map(new ParameterCalcInfoMapSource(cfgConfigId, a.paramInfo, a.tableInfo?.TableId, paramsToGroups))).ToList();

            var controllerRowDataInfos = pgvInfos.SelectMany(i => i.ControllerRowDataInfos).ToList();

            var eventInfos = pgvInfos.SelectMany(x => x.EventDescriptionInfos).ToList();

            var errorInfos = pgvInfos.SelectMany(x => x.ErrorDefinitionInfos).ToList();

            // Controller rows, events, errors and headers are flattened from the PGV results in
            // the order those results were added, and that order depends on how the parallel PGV
            // parsing finished.
            return new CfgParsingResultInfo(controllerRowDataInfos, parameterCalcInfos, eventInfos, errorInfos, pgvInfos.Select(i => i.PgvHeaderInfo).ToList(), virtualParameterCalcInfos, groupCalcInfos);
        }

        /// <summary>
        /// Fills two fresh lists on every call, so callers never share the output lists between
        /// calls.
        /// </summary>
        public static void GetParameters(
            CfgConfigObject cfgObject, 
            out List<RemoteParam> parameters, 
            out List<MeasParam>   virtuals)
        {
            parameters = new List<RemoteParam>();
            virtuals   = new List<MeasParam>();

            // Only enabled parameters whose type is not Virtual are kept; disabled entries are
            // dropped silently.
            foreach(var parameter in ((ParameterDetailsSectionCArchive)cfgObject.Config.ParameterDetailsSection).ParamList.Where(parameter => parameter.Enabled && parameter.MeasParam.Type != ParamType.Virtual))
            {
                parameters.Add(parameter);
            }

            // Virtual entries are copied as they are, with no Enabled filter. A missing section or
            // archive leaves the list empty.
            if(cfgObject.Config.VirtualParameterSection?.CArchive != null)
            {
                virtuals.AddRange(cfgObject.Config.VirtualParameterSection.CArchive.MeasParams);
            }
        }

        /// <summary>
        /// Returns one entry per remote parameter that could be matched to a PGV or CAN parameter
        /// info, pairing that info with the remote parameter's table id.
        /// </summary>
        private IReadOnlyList<TableIdInfo> GetLoggedTableIdInfo(List<RemoteParam> validParam,
                                                                IReadOnlyDictionary<ushort, PgvFindingOption> appNameMapDic,
                                                                IEnumerable<PgvParsingResultInfo> pgvInfos,
                                                                IReadOnlyList<CanParameterInfo> canInfos)
        {

            // Indexes PGV parameter lists by app id; if two results share an app id, the later one
            // overwrites the earlier.
            var paramsByAppToFind = new Dictionary<ushort, IReadOnlyList<BaseParameterInfo>>();
            foreach (var info in pgvInfos)
            {
                paramsByAppToFind[info.PgvHeaderInfo.AppId] = info.PgvParameterInfos;
            }
            
            var loggedTableInfos = new List<TableIdInfo>();
            foreach (var param in validParam)
            {
                var paramNameToFind = param.MeasParam.IdObject.Identifier;
                // The indexer throws KeyNotFoundException when a remote parameter's app id is
                // missing from the app-set dictionary, and this runs before the PGV presence
                // check.
                var appName = appNameMapDic[param.MeasParam.IdObject.AppId].AppName;

                // Parameters of applications whose PGV was not found or failed to parse are
                // skipped here, and the CAN fallback is not tried for them.
                paramsByAppToFind.TryGetValue(param.MeasParam.IdObject.AppId, out var paramInfos);                 
                if (paramInfos is null)
                    continue;
                // PGV identifiers are matched in the form "name:appName"; for example, parameter
                // "Speed" of app "ABC" is looked up as "Speed:ABC".
                var identifierToFind = paramNameToFind + ":" + appName; 
                var parameterInfo = paramInfos.SingleOrDefault(i => i.Identifier == identifierToFind);
                if (parameterInfo is null) // Not found - check CAN parameters
                { 
                    var canIdentifierToFind = paramNameToFind + ":CANP";
                    // The fallback looks for "name:CANP", using the same "CANP" text that
                    // GetCanParameters passes when creating CAN parameter infos; SingleOrDefault
                    // throws if two CAN infos match.
                    parameterInfo = canInfos.SingleOrDefault(i => i.Identifier == canIdentifierToFind);
                    if (parameterInfo is null)
                    {
                        logger.Warning($"Could not find table AppId for parameter {identifierToFind} or {canIdentifierToFind}");
                        continue;
                    }
                }
                // The table id stored is the remote parameter's current TableId, which already
                // includes any version-17 offset.
                loggedTableInfos.Add(new TableIdInfo(parameterInfo, param.TableId));
            }

            return loggedTableInfos;
        }

        /// <summary>
        /// Copies the virtual group map into a new dictionary, or returns an empty one when the
        /// virtual section or its archive is absent.
        /// </summary>
        private static IReadOnlyDictionary<string, ParamGroup> GetVirtualParamGroups(CfgConfigObject cfgObj)
        {
            if (cfgObj.Config.VirtualParameterSection?.CArchive != null)
            {
                return cfgObj.Config.VirtualParameterSection.CArchive.GroupMap.ToDictionary(keyValuePair => keyValuePair.Key,
                                                                                            keyValuePair => keyValuePair.Value);
            }

            return new Dictionary<string, ParamGroup>();
        }

        /// <summary>
        /// Builds one calc info per virtual parameter. The result order is not the input order,
        /// because items are added from parallel workers.
        /// </summary>
        private List<VirtualParameterCalcInfo> GetVirtualParameterCalcInfo(
            IVirtualParameterCalcInfoMapper mapper,
            IEnumerable<MeasParam>          validVirtuals,
            ConfigVirtualParameterSection? virtualParameterSection, 
            IReadOnlyDictionary<string, IList<string>> paramsToGroups, 
            IImmutableList<string> appGroups)
        {
            var virtualParameterCalcInfos = new List<VirtualParameterCalcInfo>();
            // Returns an empty list here, and Parse reads that as having no virtual section.
            if(virtualParameterSection?.CArchive == null)
            {
                logger.Info("Virtual Parameter Config section is null");
                return virtualParameterCalcInfos;
            }

            // Keys each conversion by its Name when set, otherwise by the identifier of whichever
            // conversion kind it holds, checked in order: text, rational, free, table. Two
            // conversions resolving to the same key make ToDictionary throw.
            var conversionsDic = virtualParameterSection.CArchive.Conversions.ToDictionary(x =>
                                                                                           {
                                                                                               if (x.Name != null)
                                                                                               {
                                                                                                   return x.Name;
                                                                                               }

                                                                                               if (x.IsText)
                                                                                               {
                                                                                                   return x.TextConversion.Identifier;
                                                                                               }

                                                                                               if (x.IsRational)
                                                                                               {
                                                                                                   return x.RationalConv.Conv.Identifier;
                                                                                               }

                                                                                               if (x.IsFree)
                                                                                               {
                                                                                                   return x.FreeConversion.Conv.Identifier;
                                                                                               }

                                                                                               if (x.IsTable)
                                                                                               {
                                                                                                   return x.TableConv.NumericConversion.Identifier;
                                                                                               }

                                                                                               // A conversion with no name and none of the four
                                                                                               // kinds stops the whole parse; this method does not
                                                                                               // catch it.
                                                                                               throw new InvalidOperationException("Unsupported scenario where conversion has no valid name.");
                                                                                           });

            // Builder and mapper calls run concurrently, so they must tolerate parallel use. Any
            // exception escapes as an AggregateException and is not caught here.
            Parallel.ForEach(validVirtuals, validVirtual =>
                                            {
                                                var expressionInfo = expressionBuilder.Build(validVirtual, appGroups, conversionsDic);
                                                var conversionInfo = conversionInfoMapper.Map(expressionInfo.ConversionDefinition);

                                                var virtualParameterCalcInfo = mapper.Map(new VirtualParameterCalInfoMapSource(validVirtual, 
                                                                                                                               paramsToGroups, 
                                                                                                                               conversionInfo, 
                                                                                                                               validVirtual.Param.Name, 
                                                                                                                               expressionInfo.ExpressionJson));
                                                // List is not thread-safe, so every add from the
                                                // parallel workers is serialized on the list itself.
                                                lock (virtualParameterCalcInfos)
                                                {
                                                    virtualParameterCalcInfos.Add(virtualParameterCalcInfo);
                                                }
                                            });

            return virtualParameterCalcInfos;
        }

        /// <summary>
        /// Returns an empty read-only dictionary when no CAN section exists, so the merges and
        /// CreateCanGroupCalcInfos in Parse always get a non-null input.
        /// </summary>
        private static IReadOnlyDictionary<string, ParamGroup> CreateCanParamDic(CfgConfigObject cfgObject)
        {
            if(cfgObject.Config.CanParametersSection == null)
            {
                return new ReadOnlyDictionary<string, ParamGroup>(new Dictionary<string, ParamGroup>());
            }
            
            return cfgObject.Config.CanParametersSection.ParameterDescriptions.ParamGroups.ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);
        }

        /// <summary>
        /// Builds one finding option per app id by position. AppNames, ProgVersIds and
        /// ProgCodeIdMaps are read at the same index as AppIds, so they must be at least as long.
        /// </summary>
        private static Dictionary<ushort, PgvFindingOption> GetAppNameInfo(CfgConfigObject cfgObject)
        {
            var codeIdMapper = new CodeIdMapper();
            var appSet       = ((ParameterDetailsSectionCArchive)cfgObject.Config.ParameterDetailsSection).AtlasData.AppSet;

            // Keyed by app id; a duplicate app id in the app set makes ToDictionary throw.
            return appSet.AppIds.Select((appId, index) =>
                                        {
                                            var appName      = appSet.AppNames[index];
                                            // The 32-bit program version id is split into halves;
                                            // for example, 0x00020005 gives a high part of 2 and a
                                            // low part of 5.
                                            var progVersHigh = (ushort)(appSet.ProgVersIds[index] >> 16);
                                            var progVersLow  = (ushort)appSet.ProgVersIds[index];
                                            var hasCodeIds   = appSet.HasCodeIds;
                                            // A null code-id map array yields an empty dictionary;
                                            // each raw code id is converted through the shared
                                            // CodeIdMapper.
                                            var codeIds = appSet.ProgCodeIdMaps?[index]
                                                                .Select(x => new KeyValuePair<string, ControllerCodeIdInfo>(x.Key, codeIdMapper.Map(x.Value)))
                                                                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
                                                          ?? new Dictionary<string, ControllerCodeIdInfo>();
                                            // A missing or shorter CommsPaths array gives an empty
                                            // comms path for the apps it doesn't cover, instead of
                                            // throwing.
                                            var commsPath = appSet.CommsPaths?.Length > index ? appSet.CommsPaths[index] : string.Empty;

                                            return new PgvFindingOption(appId, appName, progVersHigh, progVersLow, hasCodeIds, codeIds, commsPath);
                                        })
                         .ToDictionary(i => i.AppId);
        }

        /// <summary>
        /// Changes the TableId of the given RemoteParam objects in place and returns the same list.
        /// Only header version 17 is adjusted.
        /// </summary>
        private static List<RemoteParam> AdjustTableIdWithLoggingOffsets(
            ConfigDataLabParameterSection configDataLabSection, 
            List<RemoteParam>             validParams)
        {
            var elcbSection    = (ElcbParameterSection)configDataLabSection;
            var dataLabVersion = elcbSection.Header.Version;
            switch (dataLabVersion)
            {
                case 17:
                    // For example, with an offset of 100, a table id of 5 becomes 105.
                    validParams.ForEach(x => x.TableId += elcbSection.Offset);
                    return validParams;
                default:
                    return validParams;
            }
        }

        /// <summary>
        /// Returns the parameter section only when it has no validation failures; otherwise it logs
        /// each failure before throwing.
        /// </summary>
        private ConfigDataLabParameterSection GetConfigDataLabParameterSection(CfgConfigObject cfgObject)
        {
            var paramSection = cfgObject.Config.ParameterSection;

            if(!paramSection.ValidationFailures.Any())
            {
                return paramSection;
            }

            foreach(var failure in paramSection.ValidationFailures)
            {
                logger.Error("Validation failure on the DATALab parameter section due to " + failure.Description);
            }

            // This stops Parse after PGV, CAN and virtual work has already run, so all that work
            // is thrown away.
            throw new BusinessException("Validation failed on DATALab parameter section.");
        }

        /// <summary>
        /// Any failure building CAN parameters, including a missing conversion name or a cast
        /// error, is logged and turned into an empty list, so Parse continues without CAN
        /// parameters.
        /// </summary>
        private IReadOnlyList<CanParameterInfo> GetCanParameters(string configFileName, CfgConfigObject cfgConfigObject)
        {
            try
            {
                var canParametersSection = cfgConfigObject.Config.CanParametersSection;
                if(canParametersSection == null)
                {
                    return Array.Empty<CanParameterInfo>();
                }

                // The CFG parameter infos, indexed by address and controller id, are used by
                // ChannelInfoFactory to build each CAN parameter's channel info.
                var mappedCfgParamInfo = CfgParamInfoDictionaryMapper.MapByAddressAndControllerId(((ElcbParameterSection)cfgConfigObject.Config.ParameterSection).Parameters);

                // ToDictionary by name throws on duplicate conversion names, and the outer catch
                // handles that.
                var conversionsDic = canParametersSection.ParameterDescriptions.Conversions.ToDictionary(x => x.Name);

                // Each CAN parameter's conversion is looked up by its conversion holder
                // identifier; a missing key throws KeyNotFoundException, which the catch below
                // turns into an empty result for all CAN parameters.
                return canParametersSection.ParameterDescriptions.Params
                                           .Select(param => new
                                                            {
                                                                param,
                                                                conversionInfo = conversionMapper.Map(conversionsDic[param.Value.MeasParam.Param.ConvHolder.Identifier])
                                                            })
                                           .Select(a => new
                                                        {
                                                            param          = a.param,
                                                            conversionInfo = a.conversionInfo,
                                                            appId          = a.param.Value.MeasParam.IdObject.AppId
                                                        })
                                           .Select(a =>
                                                   {
                                                       return new CanParameterInfo(configFileName,
                                                                                   a.param.Value,
                                                                                   "CANP",
                                                                                   a.appId,
                                                                                   0,
                                                                                   a.conversionInfo,                                                                                
                                                                                   ChannelInfoFactory.Create(a.param.Value, mappedCfgParamInfo, null));
                                                   })
                                           .ToList();
            }
            catch(Exception ex)
            {
                // The config id is written in hexadecimal so it matches the hex ids used in the
                // PGV log lines.
                logger.Error($"Essentials service: error mapping data from CAN section. CFG AppId {cfgConfigObject.Id:X} {ex.Message}");

                return Array.Empty<CanParameterInfo>();
            }
        }

        /// <summary>
        /// Finds and parses one PGV per finding option in parallel. Missing or unparsable PGVs are
        /// logged and left out, so the result can hold fewer entries than there are options.
        /// </summary>
        private IReadOnlyList<PgvParsingResultInfo> CreatePgvParameterInfos(
                        Dictionary<ushort, PgvFindingOption> findingOptions,
                        ParameterInfo[]                      cfgParameterInfos)
        {
            try
            {
                var infos = new List<PgvParsingResultInfo>();

                // Workers finish in any order, so the order of the results varies between runs.
                Parallel.ForEach(findingOptions, option =>
                                                {
                                                    var sw = Stopwatch.StartNew();
                                                    logger.Info($"Essentials service: Processing PGV '{option.Value.VersionId:X4}' - '{option.Key:X4}'");
                                                    // A null or empty path means no PGV was found; that
                                                    // application gets no PGV data, and its parameters
                                                    // get no logged table id later.
                                                    var pgvPath = pgvFileFinder.Find(option.Value);
                                                    if(string.IsNullOrEmpty(pgvPath))
                                                    {
                                                        logger.Warning($"PGV '{option.Value.VersionId:X4}' NOT FOUND");
                                                        return;
                                                    }

                                                    PgvParsingResultInfo info;
                                                    try
                                                    {
                                                        // A parse failure affects only this application,
                                                        // because the worker logs it and returns before
                                                        // adding anything.
                                                        info = pgvParameterInfoParser.ParseWithCommsPath(pgvPath,option.Value.CommsPath, cfgParameterInfos);
                                                    }
                                                    catch(Exception ex)
                                                    {
                                                        logger.Error($"Essentials service: Error parsing PGV '{option.Value.VersionId:X4}'\n "+ex.Message);
                                                        return;
                                                    }

                                                    // List is not thread-safe, so adds from parallel
                                                    // workers are serialized on the list.
                                                    lock (infos)
                                                    {
                                                        infos.Add(info);
                                                    }

                                                    logger.Info($"PGV: '{info.PgvHeaderInfo.VersionId:X4}' - AppName: '{info.AppName}' - AppId: '{info.PgvHeaderInfo.AppId:X4}' - Processed: {sw.ElapsedMilliseconds}ms");
                                                });

                return infos;
            }
            catch(Exception ex)
            {
                // An error escaping the workers, for example from Find, discards every result
                // already collected and returns an empty list.
                logger.Error("Essentials service: Error getting parameter from PGV(s)\n "+ex.Message);

                return Array.Empty<PgvParsingResultInfo>();
            }
        }

        /// <summary>
        /// Forwards the finder's failure event to PgvProcessingFailed subscribers, with this parser
        /// as sender; nothing happens when there are none.
        /// </summary>
        private void PgvFileFinder_PgvFindingFailed(
            object                      sender,
            PgvFailedProcessingEventArgs e){
            PgvProcessingFailed?.Invoke(this,e);
        }
    }
}
