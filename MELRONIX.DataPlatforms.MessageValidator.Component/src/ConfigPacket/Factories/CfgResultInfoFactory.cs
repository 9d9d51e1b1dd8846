/*
 * Builds a CfgResultInfo from a config info holder, keeping only definitions whose RDA permission
 * level is Unrestricted. Parameters are indexed twice into sorted maps, first by table id and then
 * by controller id and address. Events and virtual parameters are keyed by identifier, and the
 * remaining fields pass straight through from the holder's CfgResult.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Factories
{
    public static class CfgResultInfoFactory
    {
        public static CfgResultInfo Create(IConfigInfoHolder configInfo)
        {
            // Null entries are dropped before the permission check. Events and virtual parameters
            // get the same Unrestricted filter, so restricted definitions never reach the result.
            var parameters = configInfo.ParameterDefinitions.Where(x => x != null && x.RdaPermissionLevel == RdaPermission.Unrestricted).Select(x => x.ParameterCalcInfo).ToList();
            var eventInfos = configInfo.EventDefinitions.Where(x => x != null && x.RdaPermissionLevel == RdaPermission.Unrestricted).Select(x => x.EventDescription).ToList();
            var virtualParameters = configInfo.VirtualParameterDefinitions.Where(x => x != null && x.RdaPermissionLevel == RdaPermission.Unrestricted).Select(x => x.VirtualParameterCalcInfo).ToList();

            // Parameters without a TableId are left out of this map only and still appear in the
            // controller/address map. Because only entries with a TableId reach the grouping, each
            // key is that parameter's TableId. SortedDictionary keeps table ids in ascending
            // order.
            var orderedParameterInfosByTableId = new SortedDictionary<ushort, List<ParameterCalcInfo>>(
                parameters.Where(x => x.TableId.HasValue)
                      .GroupBy(x => x.TableId ?? 0)
                      .ToDictionary(x => x.Key, x => x.ToList()));

            // Builds a two-level index. For example, parameters on controller 2 at addresses 0x10
            // and 0x08 give outer key 2 with inner keys 0x08 then 0x10, and each inner key holds
            // every parameter at that address.
            var orderedParameterInfosByControllerIdAndAddress =
                new SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>>(
                    parameters
                      .GroupBy(x => x.ControllerId)
                      .ToDictionary(x => x.Key, x => new SortedDictionary<uint, List<ParameterCalcInfo>>(x
                              .Select(y => y)
                              .GroupBy(y => y.Address)
                              .ToDictionary(y => y.Key, y => y.ToList()))));

            // ToDictionary throws ArgumentException if two unrestricted events share an
            // Identifier.
            Dictionary<ushort, EventDescriptionInfo> DictionaryEventInfo = eventInfos.ToDictionary(x => x.Identifier, x => x);

            // Virtual parameters follow the same duplicate-identifier rule. Group definitions are
            // copied into a new dictionary instead of passing the holder's instance.
            var cfgResult = new CfgResultInfo(
                configInfo.CfgResult.Id,
                orderedParameterInfosByTableId,
                orderedParameterInfosByControllerIdAndAddress,
                configInfo.CfgResult.ControllerInfo,
                DictionaryEventInfo,
                configInfo.CfgResult.ErrorDefinitionInfo,
                configInfo.CfgResult.AssociatedPgvs,
                virtualParameters.ToDictionary(x => x.Identifier, x => x),
                configInfo.GroupDefinitions.ToDictionary(x => x.Key, x => x.Value));

            return cfgResult;
        }
    }
}
