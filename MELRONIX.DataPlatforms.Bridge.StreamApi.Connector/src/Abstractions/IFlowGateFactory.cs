/*
 * Declares a factory that hands out a new flow gate per call.
 */
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal interface IFlowGateFactory
{
    IFlowGate Create();
}
