/*
 * Wraps one NATS connection and subject, acting as either a listener or a publisher. Initiate must
 * run first to open the connection; until then Publish and StartListening silently do nothing.
 * StartListening subscribes in the background and forwards each incoming payload through
 * DataReceived until its token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config;
using NATS.Client;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Infra
{
    public class NatsEndpoint : INatsEndpoint
    {
        private readonly string name;
        private readonly string subject;
        private readonly ServiceMode serviceMode;
        /// <summary>
        /// Set by StartListening and read on the NATS delivery thread; it stays default, never
        /// cancelled, until then.
        /// </summary>
        private CancellationToken cancellationToken;


        public NatsEndpoint(INetEndPointConfig config, NatsEndpointDetailConfig detailConfig, ServiceMode serviceMode)
        {
            this.serviceMode = serviceMode;
            Host = config.Host;
            Port = config.Port;
            name = config.Name;
            DetailConfig = detailConfig;
            subject = DetailConfig.Subject;
        }

        public IConnection Connection { get; private set; }
        public string Subject => subject;

        public NatsEndpointDetailConfig DetailConfig { get; }
        public string Name => name;
        public string Host { get; }
        public string Port { get; }

        public void Initiate()
        {
            var options = ConnectionFactory.GetDefaultOptions();
            options.Url = "nats://" + Host + ":" + Port;
            var cf = new ConnectionFactory();
            Connection = cf.CreateConnection(options, false);
        }

        public void StartListening(CancellationToken token)
        {
            cancellationToken = token;
            // If the token is already cancelled when the task is scheduled, the subscription is
            // never made.
            Task.Run(() =>
                     {
                         var ch = Connection?.SubscribeAsync(Subject, MessageHandler);
                         if (ch == null)
                         {
                             return;
                         }

                         // Raises the client's buffer of undelivered messages to 10,000,000
                         // messages or 1 GiB (1,073,741,824 bytes).
                         ch.PendingMessageLimit = 10000000;
                         ch.PendingByteLimit = 1024 * 1024 * 1024;
                     }, token
                    );
        }

        public event EventHandler<byte[]> DataReceived;

        public override string ToString()
        {
            return $"Endpoint:{name}:{serviceMode}";
        }

        public void Publish(byte[] data)
        {
            Connection?.Publish(subject, data);
        }

        private void MessageHandler(object sender, MsgHandlerEventArgs arg)
        {
            // Once cancelled, incoming messages are dropped instead of raised.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            var data = arg.Message.Data;
            // Handlers receive the configured name string as sender, not the endpoint object.
            DataReceived?.Invoke(name, data);
        }
    }
}
