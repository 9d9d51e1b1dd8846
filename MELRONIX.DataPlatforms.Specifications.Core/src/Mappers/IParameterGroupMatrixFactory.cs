/*
 * Combines a string-keyed ParamGroup dictionary with a ushort-keyed PgvFindingOption map into a
 * mutable dictionary from string keys to lists of strings.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    public interface IParameterGroupMatrixFactory
    {
        Dictionary<string, IList<string>> Create(IReadOnlyDictionary<string, ParamGroup> paramGroupDic, IReadOnlyDictionary<ushort, PgvFindingOption> appNameMapDic);
    }
}
