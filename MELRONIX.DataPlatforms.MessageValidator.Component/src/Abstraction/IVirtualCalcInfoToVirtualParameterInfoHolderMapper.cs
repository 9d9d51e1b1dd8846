/*
 * Maps a virtual parameter's calculation info to a holder, given a list of parameter holders and
 * the session key.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

    public interface IVirtualCalcInfoToVirtualParameterInfoHolderMapper
    {
        IVirtualParameterInfoHolder Map(VirtualParameterCalcInfo virtualParameterCalcInfo, IList<IParameterInfoHolder> parameterInfos, string sessionKey);
    }
}
