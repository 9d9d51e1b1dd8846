/*
 * Indexes config parameters by address and controller for pairwise lookup, skipping entries whose
 * address and location are both zero.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal static class CfgParamInfoDictionaryMapper
{
    public static Dictionary<(uint Address, byte ControllerId), ParameterInfo> MapByAddressAndControllerId(this ParameterInfo[] parameters)
    {
        // ToDictionary throws if two kept parameters share an address and location after the
        // casts.
        return
            parameters
                .Where(x => !(x is { Address: 0, Location: 0 }))
                .ToDictionary(x => ((uint)x.Address, (byte)x.Location));
    }
}
