/*
 * Pairs a type string with an IBaseConversionInfo; the expression factories accept it as optional.
 */
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IConversionDefinition
{
    string Type { get; }

    IBaseConversionInfo Conversion { get; }
}
