/*
 * Conversion with identifiers for its formula and inverse functions.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class FreeConv
{
    public Conv Conv { get; set; }
    public FuncIdent FDLIdentFormula { get; set; }
    public FuncIdent FDLIdentInverse { get; set; }
}
