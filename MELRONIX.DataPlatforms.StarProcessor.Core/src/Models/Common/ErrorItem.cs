/*
 * One error entry: bit number, name and original name, description, and id holders for the current
 * and logged error parameters.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class ErrorItem
{
    public byte BitNumber { get; set; }

    public IdObject? CurErrParamHolder { get; set; }

    public string? Description { get; set; }

    public IdObject? IdObject { get; set; }

    public IdObject? LogErrParamHolder { get; set; }

    public string? Name { get; set; }

    public string? OriginalName { get; set; }
}
