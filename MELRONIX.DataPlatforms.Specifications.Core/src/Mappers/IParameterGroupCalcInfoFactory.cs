/*
 * Builds lists of GroupCalcInfo from a string-keyed ParamGroup dictionary. The general path also
 * takes a ushort-to-string application group map, while the CAN and virtual paths need only the
 * groups.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    public interface IParameterGroupCalcInfoFactory
    {
        IReadOnlyList<GroupCalcInfo> Create(IReadOnlyDictionary<string, ParamGroup> groups,
            IReadOnlyDictionary<ushort, string> appGroups);

        IReadOnlyList<GroupCalcInfo> CreateCanGroupCalcInfos(IReadOnlyDictionary<string, ParamGroup> groups);

        IReadOnlyList<GroupCalcInfo> CreateVirtualGroupCalcInfos(IReadOnlyDictionary<string, ParamGroup> groups);
    }
}
