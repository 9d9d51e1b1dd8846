using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

/// <summary>
/// Contains metadata about ECU Parameters for each entry in the <c>ParameterDescpriptions</c>.
/// NOTE: This is an internal tree structure <c>EcuParam</c>, and a public model for <c>EcuParameterDescriptions</c>
/// </summary>
public class EcuParam
{
    /// <summary>
    /// Not nullable, but no default is assigned, so it is null until set.
    /// </summary>
    public MeasParam MeasParam { get; set; }

    public ushort Schema { get; set; }
}
