/*
 * Collects outgoing byte arrays into a batch whose first frame is the topic and hands it to a
 * Server once it is old or large enough. Publish sends when the size limit is reached. Clock ticks
 * call OnClockReceive to flush by age. Both paths go through SendBatch under one lock. Initiate
 * binds the server and registers for ticks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    internal class Publisher : IClockReceiver
    {
        private readonly string port;
        private readonly string topic;
        private readonly int batchMs;
        private readonly int batchSizeKb;
        private readonly Server server;
        private readonly object sendLocker = new object();
        private List<byte[]> batch = new List<byte[]>();
        private DateTime lastTimePublish = DateTime.MinValue;
        private long currentBatchSize;

        public Publisher(ILogger logger, string port, NetMqEndpointDetailConfig detailConfig)
        {
            this.port = port;
            server = new Server(logger);
            Server.SetQueueSize(detailConfig.QueueMaxItem ?? 100000);
            topic = detailConfig.Topic;
            batchMs = detailConfig.BatchMaxMs ?? 5;
            // This holds bytes, not kilobytes; a null BatchMaxKb gives 512 * 1024 = 524288.
            batchSizeKb = (detailConfig.BatchMaxKb ?? 512) * 1024;
            CleanBatch();
        }

        public void OnClockReceive()
        {
            if (lastTimePublish == DateTime.MinValue)
                lastTimePublish = DateTime.Now;
            if ((DateTime.Now - lastTimePublish).TotalMilliseconds >= batchMs)
            {
                SendBatch();
            }
        }

        public void Initiate()
        {
            var address = "tcp://*:" + port;
            server.Initiate(address);
            MilliSecondClock.Register(this);
        }

        public void Publish(byte[] data)
        {
            lock (sendLocker)
            {
                batch.Add(data);
                currentBatchSize += data.Length;
                if (currentBatchSize >= batchSizeKb)
                    SendBatch();
            }
        }

        private void SendBatch()
        {
            lock (sendLocker)
            {
                // A batch is sent only when it is old or large enough and holds at least one
                // payload besides the topic frame. With 5 ms and 512 KB, two 1 KB items wait for 5
                // ms.
                if ((DateTime.Now - lastTimePublish).TotalMilliseconds < batchMs && currentBatchSize < batchSizeKb || batch.Count <= 1)
                    return;
                server.Send(batch);
                CleanBatch();
            }
        }

        private void CleanBatch()
        {
            // A new list is built rather than cleared, because the sent list stays in the buffer
            // and is read later.
            batch = new List<byte[]>
            {
                Encoding.UTF8.GetBytes(topic)
            };
            lastTimePublish = DateTime.Now;
            currentBatchSize = 0;
        }
    }
}
