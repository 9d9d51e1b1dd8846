/*
 * Holds one session's parsed configuration (parameter, event, virtual parameter and group
 * definitions plus the config result) and drives its RDA resolution. Each DefaultChecksumSet from
 * the processing task group makes every event, parameter and virtual parameter holder try again,
 * then raises ConfigRdaProcessed with the session key and config id. Once all three lists report
 * processed, the holder marks itself fully processed and unsubscribes, so later signals do
 * nothing.
 */
#nullable enable
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;
using System.Collections.Generic;
using System.Linq;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities
{
    public class ConfigInfoHolder : IConfigInfoHolder
    {
        private readonly IRdaProcessingTaskGroup rdaProcessingTaskGroup;
        private readonly string sessionKey;

        public ConfigInfoHolder(
            IList<IParameterInfoHolder> parameterDefinitions, 
            IList<IEventInfoHolder> eventDefinitions,
            IList<IVirtualParameterInfoHolder> virtualParameterDefinitions,
            IDictionary<string, GroupCalcInfo> groupDefinitions, 
            CfgResultInfo cfgResult, 
            IRdaProcessingTaskGroup rdaProcessingTaskGroup, 
            string sessionKey)
        {
            ParameterDefinitions = parameterDefinitions;
            EventDefinitions = eventDefinitions;
            GroupDefinitions = groupDefinitions;
            CfgResult = cfgResult;
            this.rdaProcessingTaskGroup = rdaProcessingTaskGroup;
            this.sessionKey = sessionKey;
            VirtualParameterDefinitions = virtualParameterDefinitions;

            // The subscription lasts until every holder has resolved; unresolved holders are
            // retried on each signal.
            this.rdaProcessingTaskGroup.DefaultChecksumSet += OnDefaultChecksumSet;
        }

        public event System.EventHandler<RdaCfgProcessedEventArgs>? ConfigRdaProcessed;

        public IList<IParameterInfoHolder> ParameterDefinitions { get; }
        public IList<IEventInfoHolder> EventDefinitions { get; }
        public IList<IVirtualParameterInfoHolder> VirtualParameterDefinitions { get; }
        public IDictionary<string, GroupCalcInfo> GroupDefinitions { get; }
        public CfgResultInfo CfgResult { get; }
        public bool FullyProcessed { get; private set; }

        private void OnDefaultChecksumSet(object sender, RegistrationInfo _)
        {
            if (FullyProcessed)
            {
                return;
            }

            foreach (IEventInfoHolder eventHolder in EventDefinitions)
            {
                eventHolder.ProcessRda();
            }

            // Parameters are processed before virtual parameters in the same pass, because a
            // virtual parameter resolves only after all of its dependent parameters have.
            foreach (IParameterInfoHolder parameterHolder in ParameterDefinitions)
            {
                parameterHolder.ProcessRda();
            }

            foreach (IVirtualParameterInfoHolder virtualholder in VirtualParameterDefinitions)
            {
                virtualholder.ProcessRda();
            }

            // This is raised on every signal handled before full processing, even when some
            // holders are still unresolved.
            ConfigRdaProcessed?.Invoke(this, new RdaCfgProcessedEventArgs(sessionKey, CfgResult.Id));

            // All returns true for an empty list, so a configuration with no definitions counts as
            // fully processed after its first signal.
            if (ParameterDefinitions.All(x => x.RdaProcessed)
                && EventDefinitions.All(x => x.RdaProcessed)
                && VirtualParameterDefinitions.All(x => x.RdaProcessed))
            {
                FullyProcessed = true;
                rdaProcessingTaskGroup.DefaultChecksumSet -= OnDefaultChecksumSet;
            }
        }
    }
}
