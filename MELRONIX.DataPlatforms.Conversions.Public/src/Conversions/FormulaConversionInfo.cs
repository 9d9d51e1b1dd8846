using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions;

/// <summary>
/// A conversion given as a formula text.
/// </summary>
public sealed class FormulaConversionInfo(string name, string units, string formatString, string formula) : IBaseConversionInfo
{
    public string Name { get; } = name;

    public string Units { get; } = units;

    public string FormatString { get; } = formatString;

    /// <summary>
    /// The formula is kept as text. Nothing here parses or checks it.
    /// </summary>
    public string Formula { get; } = formula;
}
