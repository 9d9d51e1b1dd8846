/*
 * Owns one Bootstrap, created at construction, and hands out its provider. Dispose disposes that
 * provider, which also disposes the disposable services it created, and a flag turns later calls
 * into no-ops.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

[ExcludeFromCodeCoverage]
internal sealed class BootstrapService : IBootstrapService, IDisposable
{	
    private readonly Bootstrap bootstrap = new();
    private bool disposed;

    public IServiceProvider ServiceProvider => this.bootstrap.ServiceProvider;

    public void Dispose()
    {
         this.Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if(this.disposed)
        {
            return;
        }

        if(disposing)
        {
            (this.bootstrap.ServiceProvider as IDisposable)?.Dispose();
        }

        this.disposed = true;
    }
}
