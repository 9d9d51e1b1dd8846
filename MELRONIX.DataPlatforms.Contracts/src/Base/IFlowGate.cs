/*
 * Turns a batch of session-bound items into a batch of the same item type.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface IFlowGate
{
    public IReadOnlyList<T> Apply<T>(IReadOnlyList<T> batch) where T : ISessionBoundData;
}
