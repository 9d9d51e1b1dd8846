/*
 * Named scalar parameter with its edit settings.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ScalarParam
{
    public EditParam EditParam { get; set; }
    public string Name { get; set; }
}
