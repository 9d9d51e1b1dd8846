using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    /// <summary>
    /// Gives the converter for a parameter's conversion info.
    /// </summary>
    internal interface IValueConverterFactory
    {
        BaseValueConverter Create(IBaseConversionInfo option);
    }
}
