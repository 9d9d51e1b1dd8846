using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Host;
using MELRONIX.DataPlatforms.Bridge.Broadcast.PrometheusMetrics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Prometheus;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

var builder = Host.CreateApplicationBuilder(args);
// optional is false, so a missing configuration file stops startup here.
builder.Configuration.AddJsonFile(Path.GetFullPath(AppDefinition.ConfigFilePath), optional: false);
// If nothing binds, a default BroadcastConfig is used. It still has to pass validation in
// AddBroadcastServices.
var config = builder.Configuration.Get<BroadcastConfig>() ?? new BroadcastConfig();

builder.Services.AddSingleton<ILogger>(serviceProvider => new MicrosoftLoggerAdapter(
    serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger("MELRONIX.DataPlatforms.Bridge.Broadcast")));
builder.Services.AddSingleton<IBroadcastMetrics, PrometheusBroadcastMetrics>();
builder.Services.AddBroadcastServices(config);
builder.Services.AddHostedService<BroadcastHostedService>();

// The metrics endpoint opens before the host is built. It is disposed only when Run returns.
using var metricServer = new MetricServer(config.MetricsPort);
metricServer.Start();
builder.Build().Run();
