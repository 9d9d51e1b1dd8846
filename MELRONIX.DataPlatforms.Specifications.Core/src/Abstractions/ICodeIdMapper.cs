using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface ICodeIdMapper
    {
        /// <summary>
        /// Converts a specification ControllerCodeId into the processor's ControllerCodeIdInfo.
        /// </summary>
        ControllerCodeIdInfo Map(ControllerCodeId source);
    }
}
