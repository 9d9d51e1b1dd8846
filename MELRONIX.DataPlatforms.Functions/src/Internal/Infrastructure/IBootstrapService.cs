/*
 * Exposes a service provider; BootstrapService implements it with Bootstrap's container.
 */
using System;

namespace MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

internal interface IBootstrapService
{
    public IServiceProvider ServiceProvider { get; }
}
