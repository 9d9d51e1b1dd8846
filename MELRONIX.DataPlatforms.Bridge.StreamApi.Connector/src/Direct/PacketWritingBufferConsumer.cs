/*
 * Consumes batches of write requests, sends them to the broker writer and brackets each stream
 * with started and stopped packets. The first request for a stream that the stream repository
 * accepts triggers a stream-started packet, written before the batch. End-of-session requests are
 * not forwarded but counted per data source and session key. When a session's count reaches
 * numberOfWritingUnit, a stopped packet is written for each stream the repository holds for that
 * session, and the repository and timestamp tracker are cleared. WritingPacketFinished then
 * reports the session's min and max timestamps.
 */
using Google.Protobuf;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;
using MELRONIX.Streaming.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal class PacketWritingBufferConsumer : IBufferConsumer<IReadOnlyList<WriteDataPacketRequestDto>>
    {
        private readonly ILogger logger;
        private readonly IBrokerWriterService brokerWriterService;
        private readonly IStreamRepository streamRepository;
        /// <summary>
        /// The number of end-of-session requests a session needs before it is closed; with 3,
        /// stopped packets are sent only on the third stop for the same data source and session
        /// key.
        /// </summary>
        private readonly int numberOfWritingUnit;
        private readonly IStreamStartedPacketFactory streamStartedPacketFactory;
        private readonly IStreamStoppedPacketFactory streamStoppedPacketFactory;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker;
        private readonly IWritingRequestFlowGate flowGate;
        /// <summary>
        /// Matched against each request's message type; nameof gives the packet type name, and
        /// removing "Packet" leaves the type string that end-of-session requests carry.
        /// </summary>
        private readonly string endOfSessionPacketType = nameof(Streaming.OpenData.EndOfSessionPacket).Replace("Packet", "");
        /// <summary>
        /// End-of-session requests seen per (data source, session key); an entry is removed once it
        /// reaches numberOfWritingUnit.
        /// </summary>
        private readonly Dictionary<(string, string), int> stopRequestCounter = new Dictionary<(string dataSource, string sessionKey), int>();

        /// <summary>
        /// Raised after a session's stopped packets are sent, with the data source, session key and
        /// a dictionary holding whichever of MinNanoSecSinceEpoch and MaxNanoSecSinceEpoch the
        /// tracker had.
        /// </summary>
        public event EventHandler<(string, string, Dictionary<string, string>)>? WritingPacketFinished;

        public PacketWritingBufferConsumer(
            ILogger logger,
            IBrokerWriterService brokerWriterService,
            IStreamRepository streamRepository,
            IStreamStartedPacketFactory streamStartedPacketFactory,
            IStreamStoppedPacketFactory streamStoppedPacketFactory,
            IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker,
            IWritingRequestFlowGate flowGate,
            int numberOfWritingUnit)
        {
            this.brokerWriterService = brokerWriterService;
            this.flowGate = flowGate;
            this.logger = logger;
            this.brokerWriterService = brokerWriterService;
            this.streamRepository = streamRepository;
            this.numberOfWritingUnit = numberOfWritingUnit;
            this.streamStartedPacketFactory = streamStartedPacketFactory;
            this.streamStoppedPacketFactory = streamStoppedPacketFactory;
            this.minMaxNanoSecSinceEpochTracker = minMaxNanoSecSinceEpochTracker;
        }

        /// <summary>
        /// Stream-started packets are written during extraction, before the batch, and the batch is
        /// written before any stopped packets, so each stream's start precedes its data at the
        /// broker writer.
        /// </summary>
        async Task IBufferConsumer<IReadOnlyList<WriteDataPacketRequestDto>>.Consume(IReadOnlyList<WriteDataPacketRequestDto> item)
        {
            List<WriteDataPacketRequestDto> lstSend = new List<WriteDataPacketRequestDto>();

            var hasStopPacket = ExtractSendDataAndCheckIfAnyStopSessionMessage(item, lstSend);

            // Also called when lstSend is empty, as for a batch holding only end-of-session
            // requests.
            brokerWriterService.WriteDataPacket(lstSend);

            if (hasStopPacket)
            {
                CheckForSessionComplete();
            }

            await Task.CompletedTask;
        }

        private bool ExtractSendDataAndCheckIfAnyStopSessionMessage(
            IReadOnlyList<WriteDataPacketRequestDto> item,
            List<WriteDataPacketRequestDto> lstSend)
        {
            // Only the requests that the flow gate returns are examined; the sequential gate
            // returns the batch unchanged.
            var packetsToSend = flowGate.Apply(item);
            var hasStopPacket = false;

            foreach (WriteDataPacketRequestDto dto in packetsToSend)
            {
                // A true result from Add leads to a stream-started packet written at once, ahead
                // of the data collected in lstSend.
                if (streamRepository.Add(dto.SessionKey, dto.Stream))
                {
                    // The started packet is created with a counter of 0; data requests then raise
                    // the stream's counter from there.
                    var packets = Create(
                        dto.DataSource, 
                        dto.Stream,
                        streamStartedPacketFactory.Create(
                        dto.DataSource,
                        dto.SessionKey,
                        dto.Stream,
                        DateTime.Now,
                        0));

                    logger.Info("write session start packet on stream " + dto.Stream);
                    brokerWriterService.WriteDataPacket(packets);
                }

                // Data requests raise the stream counter, which later numbers the stopped packet
                // as counter + 1.
                if (dto.Message.Type != endOfSessionPacketType)
                {
                    streamRepository.IncrementStreamCounter(dto.SessionKey, dto.Stream);
                    lstSend.Add(dto);
                }
                else
                {
                    var key = (dto.DataSource, dto.SessionKey);
                    // TryAdd leaves an existing count untouched, so the first stop for a key
                    // counts 1 and later stops add to it.
                    stopRequestCounter.TryAdd(key, 0);
                    stopRequestCounter[key]++;

                    // Requests after it in the same batch are still counted and sent.
                    hasStopPacket = true;
                }
            }

            return hasStopPacket;
        }

        private void CheckForSessionComplete()
        {
            // ToList takes a copy first, since removing entries while enumerating the dictionary
            // would throw.
            var completedSession = stopRequestCounter
                .Where(i => i.Value == numberOfWritingUnit)
                .Select(i => i.Key)
                .ToList();

            foreach (var key in completedSession)
            {
                stopRequestCounter.Remove(key);
                CreateAndSendStreamEndPackets(key.Item1, key.Item2);
            }
        }

        private void CreateAndSendStreamEndPackets(string dataSource, string sessionKey)
        {
            List<WriteDataPacketRequestDto> lstSend = new List<WriteDataPacketRequestDto>();
            // Every stream recorded for the session key gets a stopped packet, all sent together
            // in one batch.
            var streams = streamRepository.GetAll(sessionKey);

            foreach (var stream in streams)
            {
                lstSend.AddRange(Create(
                    dataSource,
                    stream,
                    streamStoppedPacketFactory.Create(
                        dataSource,
                        sessionKey,
                        stream,
                        DateTime.Now,
                        streamRepository.GetStreamCounter(sessionKey, stream) + 1)));

                logger.Info("write end of session packet on stream " + stream);
            }

            brokerWriterService.WriteDataPacket(lstSend);
            this.streamRepository.Clear(sessionKey);

            var dic = new Dictionary<string, string>();
            var minPerSessionKey = minMaxNanoSecSinceEpochTracker.GetMin(sessionKey);
            var maxPerSessionKey = minMaxNanoSecSinceEpochTracker.GetMax(sessionKey);

            if (minPerSessionKey != null)
            {
                // Only the bounds the tracker returned are added, so the dictionary may hold one,
                // both or neither.
                dic.Add("MinNanoSecSinceEpoch", minPerSessionKey.Value.ToString());
            }

            if (maxPerSessionKey != null)
            {
                dic.Add("MaxNanoSecSinceEpoch", maxPerSessionKey.Value.ToString());
            }

            // Stream records are cleared once the end packets are sent, before the tracker is asked (it refuses an
            // empty session key), while the min and max timestamps are cleared only after subscribers are
            // notified, since the dictionary has already been built from them.
            WritingPacketFinished?.Invoke(this, (dataSource, sessionKey, dic));

            this.minMaxNanoSecSinceEpochTracker.Clear(sessionKey);
        }

        /// <summary>
        /// The PacketDto carries the packet's content bytes, while the last argument carries the
        /// whole serialized packet.
        /// </summary>
        private static WriteDataPacketRequestDto Create(
            string dataSource,
            string stream,
            Streaming.OpenData.Packet packet)
        {
            return new WriteDataPacketRequestDto(
                new PacketDto(
                    packet.Type,
                    packet.SessionKey,
                    packet.IsEssential,
                    packet.Content.ToByteArray()),
                dataSource,
                stream,
                packet.SessionKey,
                packet.ToByteArray());
        }

        private static List<WriteDataPacketRequestDto> Create(
            string dataSource,
            string stream,
            IEnumerable<Streaming.OpenData.Packet> packets)
        {
            // Every packet in the sequence is wrapped with the same data source and stream.
            return packets.Select(packet => Create(dataSource, stream, packet)).ToList();
        }
    }
}
