/*
 * Builds a reverse index from each parameter's identifier to the identifiers of every group that
 * lists it. The parameter identifier is rewritten by parameter type so it lines up with the keys
 * used elsewhere. For example, a CAN key matches BaseParameterInfo.Identifier.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

public sealed class ParameterGroupMatrixFactory : IParameterGroupMatrixFactory
{
    public Dictionary<string, IList<string>> Create(IReadOnlyDictionary<string, ParamGroup> paramGroupDic, IReadOnlyDictionary<ushort, PgvFindingOption> appNameMapDic)
    {
        var paramsToGroups = new Dictionary<string, IList<string>>();
        ProcessGroups(paramGroupDic, appNameMapDic, paramsToGroups);
        return paramsToGroups;
    }

    private static void ProcessGroups(IReadOnlyDictionary<string, ParamGroup> groupDictionary, IReadOnlyDictionary<ushort, PgvFindingOption> appNameMapDic, Dictionary<string, IList<string>> paramsToGroups)
    {
        foreach (var paramGroup in groupDictionary.Values)
        {
            foreach (var param in paramGroup.Params)
            {
                // Every parameter's AppId must be in the map, or the whole build fails with an
                // exception.
                if (!appNameMapDic.TryGetValue(param.AppId, out var app))
                {
                    throw new InvalidOperationException($"AppId {param.AppId} not found in appNameMapDic.");
                }

                var appName = app.AppName;
                // For example, with app "ABC": Can "Speed" becomes "Speed:ABC"; CanRaw
                // "MSG_12_Speed" keeps only the text after the last underscore, giving
                // "Speed:ABC"; Virtual and any other type keep the identifier as it is.
                var paramIdentifier = param.Type switch
                                      {
                                          (ulong)MapperParamType.Can => $"{param.Identifier}:{appName}",
                                          (ulong)MapperParamType.CanRaw => $"{param.Identifier.Split('_').Last()}:{appName}",
                                          (ulong)MapperParamType.Virtual => param.Identifier,
                                          _ => param.Identifier
                                      };

                if (!paramsToGroups.TryGetValue(paramIdentifier, out var groups))
                {
                    groups = [];
                    paramsToGroups[paramIdentifier] = groups;
                }

                // A parameter listed twice in one group adds that group twice, and the order of
                // the list follows the order in which the groups are enumerated.
                groups.Add(paramGroup.IdObject.Identifier);
            }
        }
    }
}
