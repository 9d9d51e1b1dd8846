/*
 * Exposes a configuration's parameter, event, virtual parameter and group definitions next to its
 * CfgResult, plus a FullyProcessed flag and a ConfigRdaProcessed event carrying
 * RdaCfgProcessedEventArgs.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket;

    public interface IConfigInfoHolder
    {
        event EventHandler<RdaCfgProcessedEventArgs> ConfigRdaProcessed;

        IList<IParameterInfoHolder> ParameterDefinitions { get; }

        IList<IEventInfoHolder> EventDefinitions { get; }

        IList<IVirtualParameterInfoHolder> VirtualParameterDefinitions { get; }

        /// <summary>
        /// Group definitions are keyed by string, so each key maps to one GroupCalcInfo.
        /// </summary>
        IDictionary<string, GroupCalcInfo> GroupDefinitions { get; }

        CfgResultInfo CfgResult { get; }

        bool FullyProcessed { get; }
    }
}
