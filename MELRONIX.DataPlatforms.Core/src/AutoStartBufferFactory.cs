/*
 * Implements IBufferFactory by building, for each Create call, a new AutoStartBuffer from the
 * shared logger, the caller's name and optional metric updater, and a null fourth argument.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Core;

public sealed class AutoStartBufferFactory : IBufferFactory
{
  private readonly ILogger logger;

  public AutoStartBufferFactory(ILogger logger)
  {
    this.logger = logger;
  }

  public IBuffer<TItem> Create<TItem>(string name, IBufferMetricUpdater? metricUpdater = null)
  {
    return new AutoStartBuffer<TItem>(logger, name, metricUpdater, null);
  }
}
