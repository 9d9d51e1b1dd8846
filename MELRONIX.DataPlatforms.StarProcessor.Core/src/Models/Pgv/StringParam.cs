/*
 * String parameter: edit settings and a 16-bit size.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class StringParam
{
    public EditParam EditParam { get; set; }
    public ushort Size { get; set; }
}
