using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Each call returns a new pass-through gate; sessions that are no longer active are held back later, by
/// the writing request gate.
/// </summary>
internal sealed class SequentialFlowGateFactory : IFlowGateFactory
{
    public IFlowGate Create() => new SequentialFlowGate();

    private sealed class SequentialFlowGate : IFlowGate
    {
        public IReadOnlyList<T> Apply<T>(IReadOnlyList<T> batch) where T : ISessionBoundData => batch;
    }
}
