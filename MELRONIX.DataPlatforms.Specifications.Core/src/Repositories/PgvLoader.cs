/*
 * Turns one PGV file, found by version, into a PgvResultInfo of lookup structures. Get asks the
 * file finder for a path and parses the file once. It then maps every parsed parameter to a
 * ParameterCalcInfo and regroups parameters and controller address rows per controller in sorted
 * order. Finally it builds the event, error and group tables. An empty path from the finder ends
 * the call with a warning and null.
 */
using System.Diagnostics;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Mappers;

namespace MELRONIX.DataPlatforms.Specifications.Core.Repositories;

internal class PgvLoader : IPgvLoader
{
    private readonly ILogger logger;
    private readonly IParameterCalcInfoMapper parameterCalcInfoMapper;
    private readonly IPgvFileFinder pgvFileFinder;
    private readonly IPgvParameterInfoParser pgvParameterInfoParser;

    public PgvLoader(ILogger logger, IPgvFileFinder pgvFileFinder,
        IPgvParameterInfoParser pgvParameterInfoParser, IParameterCalcInfoMapper parameterCalcInfoMapper)
    {
        this.logger = logger;
        this.pgvFileFinder = pgvFileFinder;
        this.pgvParameterInfoParser = pgvParameterInfoParser;
        this.parameterCalcInfoMapper = parameterCalcInfoMapper;
    }

    public PgvResultInfo? Get(PgvFindingOption findingOption)
    {
        var stopwatch = Stopwatch.StartNew();
        logger.Info($"Processing PGV '{findingOption.VersionId:X4}'");
        var pgvFilePath = pgvFileFinder.Find(findingOption);
        // Only an empty string counts as not found here.
        if (pgvFilePath == string.Empty)
        {
            logger.Warning($"PGV '{findingOption.VersionId:X4}.pgv' NOT FOUND");
            return null;
        }

        var pgvParsingResultInfo = pgvParameterInfoParser.Parse(pgvFilePath);

        // Every parameter is mapped with the same fixed arguments; ToList runs the mapping once
        // instead of on each later enumeration.
        var calcParameterInfos = pgvParsingResultInfo.PgvParameterInfos.Select(pgvParameterInfo =>
                parameterCalcInfoMapper.Map(new(decimal.MinusOne, pgvParameterInfo, null, null)))
            .ToList();

        // Parameters per controller are ordered by address, and controllers by id through the
        // SortedDictionary.
        var rowInfo = new SortedDictionary<byte, List<ParameterCalcInfo>>(calcParameterInfos
            .GroupBy(x => x.ControllerId)
            .ToDictionary(k => k.Key, i => i.OrderBy(j => j.Address).ToList()));

        // Rows per controller are ordered by start address, then by end address for rows sharing a
        // start.
        var controllerRowInfos = new SortedDictionary<byte, List<ControllerRowDataInfo>>(pgvParsingResultInfo.ControllerRowDataInfos.GroupBy(x => x.Controller)
            .ToDictionary(k => k.Key, i => i.OrderBy(j => j.StartAddress).ThenBy(j => j.EndAddress).ToList()));

        // ToDictionary throws if two event descriptions share an identifier.
        var eventDescriptionInfo = pgvParsingResultInfo.EventDescriptionInfos.ToDictionary(x => x.Identifier, x => x);

        // Left as a deferred query, so the sort by identifier then bit position runs each time the
        // result is enumerated.
        var errorDefinitions = pgvParsingResultInfo.ErrorDefinitionInfos.OrderBy(x => x.Identifier)
            .ThenBy(y => y.BitPosition);

        // The PGV's groups, under one top node named after its application.
        var groupCalcInfos = new ParameterGroupCalcInfoFactory()
            .Create(pgvParsingResultInfo.ParameterGroupInfos.ToDictionary(x => x.Key, x => x.Value),
                new Dictionary<ushort, string> { { pgvParsingResultInfo.PgvHeaderInfo.AppId, pgvParsingResultInfo.AppName } })
            .ToDictionary(x => x.Identifier);

        var pgvResultInfo = new PgvResultInfo(
            pgvParsingResultInfo.PgvHeaderInfo,
            rowInfo,
            controllerRowInfos,
            errorDefinitions,
            eventDescriptionInfo,
            groupCalcInfos);
        // The elapsed time covers finding, parsing and building the result.
        logger.Info($"PGV: '{pgvResultInfo.PgvHeaderInfo.VersionId:X4}' - AppName: '{pgvResultInfo.PgvHeaderInfo.AppName}' - AppId: '{pgvResultInfo.PgvHeaderInfo.AppId:X4}' - Processed: {stopwatch.ElapsedMilliseconds}ms");
        return pgvResultInfo;
    }
}
