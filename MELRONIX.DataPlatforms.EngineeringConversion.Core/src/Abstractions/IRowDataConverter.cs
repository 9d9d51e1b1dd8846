using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    /// <summary>
    /// Turns one parameter's row words into an engineering value.
    /// </summary>
    internal interface IRowDataConverter
    {
        DoubleSample Convert(BinaryRowDataInfo input);
    }
}
