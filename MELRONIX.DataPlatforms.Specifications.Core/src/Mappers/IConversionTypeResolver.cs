/*
 * Internal contract that returns a string for a given Conversion.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    internal interface IConversionTypeResolver
    {
        string Resolve(Conversion source);
    }
}
