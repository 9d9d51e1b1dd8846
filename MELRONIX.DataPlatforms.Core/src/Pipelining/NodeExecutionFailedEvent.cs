using System;

namespace MELRONIX.DataPlatforms.Core.Pipelining;

/// <summary>
/// Event raised by the <see cref="MELRONIX.DataPlatforms.Core.Pipelining.IPipelineContext" /> when a node fails.
/// </summary>
/// <param name="NodeName">The name of the node that failed.</param>
/// <param name="Error">The <see cref="Exception"/> that was thrown by the node.</param>
public record NodeExecutionFailedEvent(string NodeName, Exception Error, object FailedInput);
