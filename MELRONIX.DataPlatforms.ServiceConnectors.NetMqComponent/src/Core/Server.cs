/*
 * Wraps one process-wide publisher socket shared by every Server instance. Send stores a batch in
 * the shared buffer. The drain loop later calls OnMessageReceived, which writes the batch as one
 * multipart message. A send that cannot complete at once is logged and the batch is dropped.
 * Initiate binds each address once and starts the drain loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;
using NetMQ;
using NetMQ.Sockets;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    internal class Server : IBufferReader
    {
        private static bool initiated;
        private static readonly PublisherSocket ServerSocket = new PublisherSocket();
        private readonly ILogger logger;
        private readonly Buffer buffer;
        private static int queueSize = 100000;
        /// <summary>
        /// Addresses already bound on the shared socket, so several publishers on one port bind it
        /// only once.
        /// </summary>
        private static readonly HashSet<string> Address = new HashSet<string>();

        public Server(ILogger logger)
        {
            this.logger = logger;
            buffer = new Buffer(this);
        }

        public void OnMessageReceived(IReadOnlyList<byte[]> messages)
        {
            if (!ServerSocket.TrySendMultipartBytes(messages))
                logger.Error("fail to send messages on the socket");
        }

        public static void SetQueueSize(int size)
        {
            if (initiated)
                return;
            
            // The queue limit only grows, and it stops changing once any server is initiated.
            // Starting at 100000, a request for 50000 keeps 100000, while one for 200000 raises
            // it.
            if (size > queueSize)
                queueSize = size;
            ServerSocket.Options.SendHighWatermark = queueSize;
        }

        public void Initiate(string address)
        {
            if (!Address.Contains(address))
            {
                try
                {
                    // A failed bind is logged and thrown, and the address is then left out of the
                    // set, so a later call retries it.
                    ServerSocket.Bind(address);
                    Address.Add(address);
                }
                catch (AddressAlreadyInUseException alreadyInUseException)
                {
                    logger.Warning($"address already bind:{alreadyInUseException}");
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error($"exception happened in socket binding : {address} {Environment.NewLine} {e}");
                    throw;
                }
            }
            SetInitiated();
            Buffer.Start();
        }

        private static void SetInitiated(){
            if (initiated)
                return;
            initiated = true;
        }
        
        public void Send(IReadOnlyList<byte[]> packets)
        {
            buffer.Store(packets);
        }
    }
}
