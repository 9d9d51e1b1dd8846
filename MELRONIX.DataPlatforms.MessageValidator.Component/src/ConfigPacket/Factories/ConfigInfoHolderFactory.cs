/*
 * Rebuilds a per-session ConfigInfoHolder from a CfgResultInfo. Each parameter in the RowInfo
 * index and each event is wrapped together with the RDA settings repository and the session key.
 * Virtual parameters are mapped afterwards, because the mapper selects from the finished parameter
 * list.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;
using System.Linq;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Factories
{
    public class ConfigInfoHolderFactory : IConfigInfoHolderFactory
    {
        private readonly IRdaProcessingTaskGroup rdaProcessingTaskGroup;
        /// <summary>
        /// The repository is keyed by confidentiality code and product block variant id. It is
        /// handed to every wrapper built in Create rather than read here.
        /// </summary>
        private readonly IInMemoryRepository<(string confidentialityCode, uint productBlockVariantId), RdaSettings> rdaSettingsRepository;
        private readonly IVirtualCalcInfoToVirtualParameterInfoHolderMapper virtualCalcInfoMapper;

        public ConfigInfoHolderFactory(
            IRdaProcessingTaskGroup rdaProcessingTaskGroup,
            IInMemoryRepository<(string confidentialityCode, uint productBlockVariantId), RdaSettings> rdaSettingsRepository,
            IVirtualCalcInfoToVirtualParameterInfoHolderMapper virtualCalcInfoMapper)
        {
            this.rdaProcessingTaskGroup = rdaProcessingTaskGroup;
            this.rdaSettingsRepository = rdaSettingsRepository;
            this.virtualCalcInfoMapper = virtualCalcInfoMapper;
        }

        public ConfigInfoHolder Create(CfgResultInfo cfgResultInfo, string sessionKey)
        {
            // Flattens the two-level RowInfo map, whose outer values are maps of lists, so each
            // list entry becomes one holder in the map's enumeration order.
            var parameterDefinitions = cfgResultInfo.RowInfo.SelectMany(x => x.Value.Values).SelectMany(x => x).Select(x => (IParameterInfoHolder)new ParameterInfoHolder(x, rdaSettingsRepository, sessionKey)).ToList();
            var eventDefinitions = cfgResultInfo.EventDescriptionInfo.Select(x => (IEventInfoHolder)new EventInfoHolder(x.Value, rdaSettingsRepository, sessionKey)).ToList();
            // This must run after parameterDefinitions is built, since each virtual parameter
            // receives the full parameter list to choose its inputs from.
            var virtualParameterDefinitions = cfgResultInfo.VirtualParameterInfo.Select(x => virtualCalcInfoMapper.Map(x.Value, parameterDefinitions, sessionKey)).ToList();

            // The CfgResultInfo itself is passed along with its group info, the shared task group
            // and the same session key.
            return new ConfigInfoHolder(parameterDefinitions, eventDefinitions, virtualParameterDefinitions, cfgResultInfo.GroupCalcInfo, cfgResultInfo, rdaProcessingTaskGroup, sessionKey);
        }
    }
}
