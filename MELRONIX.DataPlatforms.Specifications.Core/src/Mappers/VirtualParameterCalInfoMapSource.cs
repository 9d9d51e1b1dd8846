/*
 * Bundles the inputs that VirtualParameterCalcInfoMapper.Map reads. Identifier is the key looked
 * up in ParamsToGroups, and it is separate from the identifier inside ParameterInfo, which becomes
 * the result's identifier.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

public class VirtualParameterCalInfoMapSource(MeasParam parameterInfo,
                                              IReadOnlyDictionary<string, IList<string>> paramsToGroups,
                                              IBaseConversionInfo conversionInfo,
                                              string identifier,
                                              string expression)
{
    public readonly IBaseConversionInfo BaseConversionInfo = conversionInfo;
    public readonly string Expression = expression;
    public readonly string Identifier = identifier;
    public readonly MeasParam ParameterInfo = parameterInfo;
    public readonly IReadOnlyDictionary<string, IList<string>> ParamsToGroups = paramsToGroups;
}
