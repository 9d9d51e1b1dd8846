/*
 * Named standard axis wrapping a single axis definition.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class StdAxis
{
    public Axis Axis { get; set; }
    public string Name { get; set; }
}
