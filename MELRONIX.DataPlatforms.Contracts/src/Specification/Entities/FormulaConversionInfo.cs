/*
 * Implements IBaseConversionInfo with a formula string next to a name, units and a format string.
 * The formula is only stored here, not parsed or evaluated, and each instance receives a new
 * random Guid.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class FormulaConversionInfo : IBaseConversionInfo
{
    public readonly string Formula;

    public FormulaConversionInfo(string name, string units, string formatString, string formula)
    {
        Formula = formula;
        Name = name;
        Units = units;
        FormatString = formatString;
        Id = Guid.NewGuid();
    }

    public Guid Id { get; }
    public string FormatString { get; }
    public string Name { get; }
    public string Units { get; }
}
