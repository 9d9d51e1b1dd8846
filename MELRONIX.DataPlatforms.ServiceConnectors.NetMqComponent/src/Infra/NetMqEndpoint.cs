/*
 * Adapts the NetMQ consumer and publisher to the generic endpoint interface, building one or the
 * other according to the service mode. Initiate must run first: it creates that side, starts its
 * shared loops, and starts the millisecond clock. Received frames come out as DataReceived events,
 * and Publish adds data to the publisher's batch.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Infra
{
    [ExcludeFromCodeCoverage]
    internal class NetMqEndpoint : INetMqEndpoint
    {
        private readonly ILogger logger;
        private readonly ServiceMode serviceMode;
        private Publisher publisher;
        private Consumer consumer;
        public event EventHandler<byte[]> DataReceived;
        public NetMqEndpointDetailConfig DetailConfig { get; }
        public string Name { get; }
        public string Host { get; }
        public string Port { get; }

        public NetMqEndpoint(ILogger logger, INetEndPointConfig config, NetMqEndpointDetailConfig detailConfig, ServiceMode serviceMode)
        {
            this.logger = logger;
            this.serviceMode = serviceMode;
            Host = config.Host;
            Port = config.Port;
            Name = config.Name;
            DetailConfig = detailConfig;
        }

        public void Initiate()
        {
            switch (serviceMode)
            {
                case ServiceMode.Listener:
                    consumer = new Consumer(logger, Host, Port, DetailConfig);
                    consumer.MessagedReceived += Consumer_MessagedReceived;
                    // Starts the shared drain loop that delivers this consumer's stored frames.
                    Consumer.Initiate();
                    break;
                case ServiceMode.Publisher:
                    publisher = new Publisher(logger, Port, DetailConfig);
                    publisher.Initiate();
                    break;
                default:
                    throw new NotImplementedException($"this Kafka endpoint mode ({serviceMode}) is not implemented yet");
            }
            // The clock is started in both modes, but only publishers register for its ticks.
            MilliSecondClock.Start();
        }

        public void StartListening(CancellationToken token)
        {
            // The receive loop runs on a pool thread. In publisher mode the consumer is null, so
            // the task does nothing.
            Task.Run(() => { consumer?.Start(token); }, token);
        }

        public void Publish(byte[] data)
        {
            // Before Initiate, or in listener mode, publisher is null and the data is dropped.
            publisher?.Publish(data);
        }

        public override string ToString()
        {
            return $"NetMqEndpoints:{Name}:{serviceMode}";
        }

        private void Consumer_MessagedReceived(object sender, ReceivedItem e)
        {
            // Only the payload reaches DataReceived; the topic is left behind.
            DataReceived?.Invoke(this, e.Data);
        }
    }
}
