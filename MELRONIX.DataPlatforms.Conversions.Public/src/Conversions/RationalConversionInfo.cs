using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions;

/// <summary>
/// A rational conversion given by its six coefficients.
/// </summary>
public sealed class RationalConversionInfo(
    string name,
    string units,
    string formatString,
    double coeffA,
    double coeffB,
    double coeffC,
    double coeffD,
    double coeffE,
    double coeffF) : IBaseConversionInfo
{
    public string Name { get; } = name;

    public string Units { get; } = units;

    public string FormatString { get; } = formatString;

    /// <summary>
    /// Coefficients are stored as given. Nothing here checks them or how they relate to one
    /// another.
    /// </summary>
    public double CoeffA { get; } = coeffA;

    public double CoeffB { get; } = coeffB;

    public double CoeffC { get; } = coeffC;

    public double CoeffD { get; } = coeffD;

    public double CoeffE { get; } = coeffE;

    public double CoeffF { get; } = coeffF;
}
