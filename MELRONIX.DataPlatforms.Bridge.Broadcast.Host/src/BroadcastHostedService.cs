/*
 * Ties a broadcast service to the .NET generic host lifecycle: the host calls StartAsync at
 * startup and StopAsync at shutdown, and each method logs, then calls the service synchronously.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Abstractions;
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Host
{
    internal sealed class BroadcastHostedService : IHostedService
    {
        private readonly IBroadcastService broadcastService;
        private readonly ILogger logger;

        public BroadcastHostedService(
            IBroadcastService broadcastService,
            ILogger logger)
        {
            this.broadcastService = broadcastService;
            this.logger = logger;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            logger.Info("Starting broadcast hosted service.");
            broadcastService.Start();
            // Returns an already-completed task, so the host treats startup as finished as soon as
            // Start returns.
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            logger.Info("Stopping broadcast hosted service.");
            broadcastService.Stop();
            // Shutdown is likewise reported complete once Stop returns, and the cancellation token
            // is not used.
            return Task.CompletedTask;
        }
    }
}
