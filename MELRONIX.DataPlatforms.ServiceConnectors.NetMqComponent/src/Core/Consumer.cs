/*
 * Subscribes to one topic on a remote publisher and turns incoming multipart messages into events.
 * Start runs a blocking receive loop: the first frame must equal the topic, and the rest go to the
 * shared buffer. The buffer's drain loop later calls OnMessageReceived, which raises
 * MessagedReceived once per frame. The static Initiate starts that drain loop, which must be
 * running for any event to appear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;
using NetMQ;
using NetMQ.Sockets;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    internal class Consumer : IBufferReader
    {
        private readonly ILogger logger;
        private readonly string topic;
        private readonly Buffer buffer;
        public event EventHandler<ReceivedItem> MessagedReceived;
        private readonly SubscriberSocket client;

        public Consumer(ILogger logger, string host, string port, NetMqEndpointDetailConfig netMqEndpointDetailConfig)
        {
            this.logger = logger;
            topic = netMqEndpointDetailConfig.Topic;
            buffer = new Buffer(this);
            client = new SubscriberSocket();
            // When QueueMaxItem is null, the socket's receive queue is capped at 100000 messages.
            client.Options.ReceiveHighWatermark = netMqEndpointDetailConfig.QueueMaxItem ?? 100000;
            client.Connect($"tcp://{host}:{port}");
            // Subscription matches by prefix, so a longer topic that begins with this one also
            // arrives; the exact-match check in Start drops it.
            client.Subscribe(topic);
        }
        
        public void OnMessageReceived(IReadOnlyList<byte[]> messages)
        {
            foreach (var packet in messages)
            {
                MessagedReceived?.Invoke(this, new ReceivedItem(topic, packet));
            }
        }

        public static void Initiate()
        {
            Core.Buffer.Start();
        }
        public void Start(CancellationToken cancellationToken)
        {
            if (client == null)
                throw new BusinessException("the consumer endpoint is not initiated");
            
            while (!cancellationToken.IsCancellationRequested)
            {
                // This blocks until a message arrives, so cancellation is noticed only after the
                // next message.
                var message = client.ReceiveMultipartMessage();

                var receivedTopic = Encoding.UTF8.GetString(message.First.Buffer);
                if (receivedTopic != topic)
                {
                    logger.Warning("invalid topic received expected topic:" + topic +" received topic:" + receivedTopic);
                    // A topic mismatch skips the message and the receive loop goes on.
                    continue;
                }
                // Every frame after the topic frame is stored as one batch; for example, [topic,
                // a, b] stores [a, b].
                buffer.Store(message.Skip(1).Select(i => i.Buffer).ToList());
            }
        }
    }
}
