/*
 * Function name paired with its expression text; both are optional.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class FuncIdent
{
    public string? Expression { get; set; }
    public string? FuncName { get; set; }
}
