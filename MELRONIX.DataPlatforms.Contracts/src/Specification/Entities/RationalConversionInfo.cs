/*
 * Implements IBaseConversionInfo with six coefficients, CoeffA through CoeffF, next to a name,
 * units and a format string. The coefficients are only stored here; no formula combining them is
 * applied in this class. Each instance gets a new random Guid, so equal coefficient sets still
 * have different Ids.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class RationalConversionInfo : IBaseConversionInfo
{
    public readonly double CoeffA;
    public readonly double CoeffB;
    public readonly double CoeffC;
    public readonly double CoeffD;
    public readonly double CoeffE;
    public readonly double CoeffF;


    public RationalConversionInfo(string name,
                                  string units,
                                  string formatString,
                                  double coeffA,
                                  double coeffB,
                                  double coeffC,
                                  double coeffD,
                                  double coeffE,
                                  double coeffF)
    {
        Name = name;
        Units = units;
        FormatString = formatString;
        CoeffA = coeffA;
        CoeffB = coeffB;
        CoeffC = coeffC;
        CoeffD = coeffD;
        CoeffE = coeffE;
        CoeffF = coeffF;
        Id = Guid.NewGuid();
    }

    public Guid Id { get; }
    public string FormatString { get; }
    public string Name { get; }
    public string Units { get; }
}
