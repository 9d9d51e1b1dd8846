/*
 * Internal contract that turns a virtual MeasParam, an immutable string list of app groups and a
 * string-keyed Conversion dictionary into a VirtualParameterExpressionInfo.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    using MELRONIX.DataPlatforms.Specifications.Core.Entities;
    using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
    using System.Collections.Immutable;

    internal interface IVirtualParameterExpressionBuilder
    {
        VirtualParameterExpressionInfo Build(MeasParam virtualParam, IImmutableList<string> appGroups, Dictionary<string, Conversion> conversionsDic);
    }
}
