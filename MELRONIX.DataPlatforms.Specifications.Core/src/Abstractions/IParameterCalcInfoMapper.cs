using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Mappers;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IParameterCalcInfoMapper
    {
        /// <summary>
        /// Builds one ParameterCalcInfo from the gathered map source.
        /// </summary>
        ParameterCalcInfo Map(ParameterCalcInfoMapSource source);
    }
}
