/*
 * Converts a virtual parameter's source bundle into a VirtualParameterCalcInfo. Most values are
 * copied from the MeasParam record. Group membership comes from the parameter-to-groups index, and
 * the expression is passed through. Several values are fixed for every virtual parameter: the app
 * name, empty frequencies, and the row and synchro flags.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System.Linq;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal class VirtualParameterCalcInfoMapper : IVirtualParameterCalcInfoMapper
{
    public VirtualParameterCalcInfo Map(VirtualParameterCalInfoMapSource source)
    {
        // The result's identifier comes from the record, while groups are looked up with
        // source.Identifier, which can differ from it.
        var identifier = source.ParameterInfo.IdObject.Identifier;
        var name = source.ParameterInfo.Param.Name;
        // Matches the "VIRT" app name that ParameterGroupCalcInfoFactory gives to virtual groups.
        var appName = "VIRT";
        var conversion = source.BaseConversionInfo;
        var description = source.ParameterInfo.Param.Comment;
        // A parameter with no entry in the index gets an empty group array rather than null.
        var groups = source.ParamsToGroups.TryGetValue(source.Identifier, out var values) ? values.ToArray() : [];
        // Units come from the record here, whereas BaseParameterInfo takes them from the
        // conversion.
        var unit = source.ParameterInfo.Units;
        var dataType = DataTypeMapper.Map(source.ParameterInfo.Param.DataType);
        // Only an exactly empty override falls back to the conversion format; a null override is
        // passed on as null.
        var formatString = source.ParameterInfo.Param.FormatOverride == "" ? source.BaseConversionInfo.FormatString : source.ParameterInfo.Param.FormatOverride;
        var minValue = source.ParameterInfo.Param.LowerPhysLimit;
        var maxValue = source.ParameterInfo.Param.UpperPhysLimit;
        var warningMinValue = source.ParameterInfo.LowerRangeLimit;
        var warningMaxValue = source.ParameterInfo.UpperRangeLimit;
        // No frequencies are listed, row data is always included and synchro data never is.
        var frequencies = Array.Empty<double>();
        var includesRowData = true;
        var includesSyncData = false;
        var expression = source.Expression;

        return new VirtualParameterCalcInfo(identifier,
                                            name,
                                            appName,
                                            conversion,
                                            description,
                                            groups,
                                            unit,
                                            dataType,
                                            formatString,
                                            minValue,
                                            maxValue,
                                            warningMinValue,
                                            warningMaxValue,
                                            frequencies,
                                            includesRowData,
                                            includesSyncData,
                                            expression);
    }
}
