/*
 * Builds a virtual parameter's expression and the conversion definition that goes with it. The
 * parameter's conversion is found by its conversion-holder identifier, mapped to conversion info,
 * and its type is resolved. The bit mask is wrapped in a MaskInfo. The factory then creates the
 * expression from the parameter name, the function expression text, the app groups, the mask and
 * the conversion. The expression is serialized to JSON and returned together with the conversion
 * definition.
 */
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal sealed class VirtualParameterExpressionBuilder : IVirtualParameterExpressionBuilder
{
    /// <summary>
    /// These four fields are assigned only in the constructor.
    /// </summary>
    private IVirtualParameterExpressionFactory _expressionFactory;
    private IExpressionJsonSerializer _expressionJsonSerializer;
    private IConversionsConversionInfoMapper _conversionMapper;
    private IConversionTypeResolver _conversionTypeResolver;

    public VirtualParameterExpressionBuilder(
        IVirtualParameterExpressionFactory expressionFactory,
        IExpressionJsonSerializer expressionJsonSerializer,
        IConversionsConversionInfoMapper conversionMapper,
        IConversionTypeResolver conversionTypeResolver)
    {
        _expressionFactory = expressionFactory;
        _expressionJsonSerializer = expressionJsonSerializer;
        _conversionMapper = conversionMapper;
        _conversionTypeResolver = conversionTypeResolver;
    }

    public VirtualParameterExpressionInfo Build(MeasParam virtualParam, IImmutableList<string> appGroups, Dictionary<string, Conversion> conversionsDic)
    {
        var virtualParameterName = virtualParam.Param.Name;
        // The conversion identifier must be a key in conversionsDic, or the indexer throws
        // KeyNotFoundException.
        var conversion = conversionsDic[virtualParam.Param.ConvHolder.Identifier];
        var conversionInfo = _conversionMapper.Map(conversion);
        var conversionType = _conversionTypeResolver.Resolve(conversion);
        // The record's bit mask is cast to uint, the same cast BaseParameterInfo applies to
        // BitMask.
        var maskInfo = new MaskInfo((uint)virtualParam.Param.BitMask);
        var expression = _expressionFactory.Create(virtualParameterName,
                                                   virtualParam.FuncIdent.Expression,
                                                   appGroups,
                                                   maskInfo,
                                                   new ConversionDefinition(conversionType, conversionInfo));
        var serializedExpression = _expressionJsonSerializer.Serialize(expression);
        // A second ConversionDefinition with the same type and info is built for the result, so
        // the one given to the factory is not the same instance.
        return new VirtualParameterExpressionInfo(new ConversionDefinition(conversionType, conversionInfo), serializedExpression);
    }
}
