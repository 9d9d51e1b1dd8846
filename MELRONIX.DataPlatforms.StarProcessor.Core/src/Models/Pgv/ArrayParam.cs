/*
 * Plain mutable holder for an array parameter: rows, columns, size, start, index units and its
 * edit settings.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ArrayParam
{
    public ushort Columns { get; set; }

    public EditParam EditParam { get; set; }

    public string IndexUnits { get; set; }

    public ushort Rows { get; set; }

    public ushort Size { get; set; }

    public ushort Start { get; set; }
}
