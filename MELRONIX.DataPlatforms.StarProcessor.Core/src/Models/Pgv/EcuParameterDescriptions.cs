/*
 * Extends ParameterDescriptions with typed lists for each parameter kind: scalar, string, array,
 * and one-, two- and three-axis maps. It also adds axes, record layouts, error groups and an event
 * description. The constructor builds one from an existing base description by assigning its eight
 * base properties, so the result starts with the same conversions, params, groups, type, name,
 * blob and schema.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class EcuParameterDescriptions : ParameterDescriptions
{
    public EcuParameterDescriptions(ParameterDescriptions parameterDescriptions)
    {
        Conversions = parameterDescriptions.Conversions;
        IfDataBlob = parameterDescriptions.IfDataBlob;
        LocationType = parameterDescriptions.LocationType;
        OriginalName = parameterDescriptions.OriginalName;
        ParamGroups = parameterDescriptions.ParamGroups;
        ParamType = parameterDescriptions.ParamType;
        Params = parameterDescriptions.Params;
        Schema = parameterDescriptions.Schema;
    }

    /// <summary>
    /// The constructor sets none of the added members, so all ten stay null until a caller assigns
    /// them.
    /// </summary>
    public List<ArrayParam> ArrayParams { get; set; }

    public List<StdAxis> Axes { get; set; }

    public List<ErrorGroup> ErrorGroups { get; set; }

    public EventDescription EventsDescription { get; set; }

    public List<OneAxisMapParam> OneAxisMapParams { get; set; }

    public List<RecordLayout> RecordLayouts { get; set; }

    public List<ScalarParam> ScalarParams { get; set; }

    public List<StringParam> StringParams { get; set; }

    public List<ThreeAxisMapParam> ThreeAxisMapParams { get; set; }

    public List<TwoAxisMapParam> TwoAxisMapParams { get; set; }
}
