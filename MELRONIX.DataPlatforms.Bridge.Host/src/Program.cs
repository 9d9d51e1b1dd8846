using MELRONIX.DataPlatforms.Bridge.Broadcast.Host;
using MELRONIX.DataPlatforms.Bridge.Host;
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector.Configs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Prometheus;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

var builder = Host.CreateApplicationBuilder(args);
// The file is required, so a missing file fails startup before any service is registered.
builder.Configuration.AddJsonFile(Path.GetFullPath(AppDefinition.ConfigFilePath), optional: false);
// Get returns null when nothing binds, and the defaults of BridgeConfig are used instead.
var config = builder.Configuration.Get<BridgeConfig>() ?? new BridgeConfig();
// The port has no setter, so the binder builds the section through its constructor.
config.RemoteDataFeed = builder.Configuration.GetSection(nameof(config.RemoteDataFeed)).Get<RemoteDataFeedConfig>() ?? config.RemoteDataFeed;

builder.Services.AddSingleton<ILogger>(serviceProvider => new MicrosoftLoggerAdapter(
    serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger("MELRONIX.DataPlatforms.Bridge")));
builder.Services.AddBridgeServices(config);
builder.Services.AddHostedService<BridgeHostedService>();

// The metrics endpoint starts before the host runs and is disposed when Run returns.
using var metricServer = new MetricServer(config.MetricsPort);
metricServer.Start();
builder.Build().Run();
