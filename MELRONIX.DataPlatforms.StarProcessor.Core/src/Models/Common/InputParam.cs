namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

/// <summary>
/// This class represents a CAN input parameter used within the CanHeaders and CanParameters Blob types
/// NOTE: This is an internal tree structure <c>InputParam</c>, and a public model for <c>EcuParameterDescriptions</c>
/// </summary>
public class InputParam
{
    public EcuParam? EcuParam { get; set; }

    public string? Name { get; set; }

    public ushort Schema { get; set; }

    public string? RawUnits { get; set; }

    public IdObject? RawParam { get; set; }

    public IdObject? ReferenceParam { get; set; }

    public IdObject? SampleParam { get; set; }

    public InputType Type { get; set; }
}
