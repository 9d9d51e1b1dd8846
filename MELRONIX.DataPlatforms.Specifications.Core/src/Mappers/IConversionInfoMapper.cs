using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    /// <summary>
    /// Maps a Conversion to the contract's IBaseConversionInfo.
    /// </summary>
    public interface IConversionInfoMapper
    {
        IBaseConversionInfo Map(Conversion source);
    }
}
