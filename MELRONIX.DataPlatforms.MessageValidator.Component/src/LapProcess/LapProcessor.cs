/*
 * Turns stats packets into deduplicated lap-start events for each session. Packets are queued in
 * one RunnableBuffer per session. A buffer is created when the session starts, or on the session's
 * first packet, but it only runs once the packet start-time notifier reports that session's start
 * time, so earlier packets wait in the buffer. Each packet taken from the buffer with a non-zero
 * last-lap timestamp has that timestamp raised to the session start time if it is earlier.
 * NewLapStarted is then raised only if the lap number, timestamp, trigger source and session form
 * a tuple not seen before.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.LapProcess
{
    public class LapProcessor : ILapProcessor
    {

        #region Public Events

        public event EventHandler<ValidatedLapPacketInfo> NewLapStarted;

        #endregion Public Events

        #region Private Fields

        /// <summary>
        /// One buffer per session key, created at most once per key.
        /// </summary>
        private readonly Dictionary<string, RunnableBuffer<StatsPacketInfo>> buffers = new ();
        /// <summary>
        /// The first start time reported per session; a key present here also means that session's
        /// buffer has been told to run.
        /// </summary>
        private readonly Dictionary<string, ulong> startTimesDic = new ();
        /// <summary>
        /// Every lap tuple already announced; entries are only ever added here.
        /// </summary>
        private readonly HashSet<(ushort LastLapNumber, ulong TimestampLastLap, LapTriggerSourceType LapTriggerSourceType, string SessionKey)>
            processedLapMessages =
                new HashSet<(ushort LastLapNumber, ulong TimestampLastLap, LapTriggerSourceType LapTriggerSourceType, string SessionKey)>();
        private readonly IBufferMetricUpdaterFactory bufferMetricUpdaterFactory;
        private readonly ILogger logger;

        #endregion Private Fields

        #region Public Constructors

        public LapProcessor(ISessionStateNotifier sessionStateNotifier,
            IPacketStartTimeNotifier packetStartTimeNotifier,
            ILogger logger,
            IBufferMetricUpdaterFactory bufferMetricUpdaterFactory)
        {
            this.bufferMetricUpdaterFactory = bufferMetricUpdaterFactory;
            this.logger = logger;
            sessionStateNotifier.SessionStarted += SessionStateNotifier_SessionStarted;

            packetStartTimeNotifier.PacketStartTimeSet += PacketStartTimeNotifier_PacketStartTimeSet;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Writes the packet to its session's buffer, creating the buffer if it is missing; a new
        /// buffer runs at once if the start time is already known, otherwise it runs later from
        /// PacketStartTimeSet.
        /// </summary>
        public void Process(StatsPacketInfo statsPacketInfo)
        {
            if (!buffers.ContainsKey(statsPacketInfo.SessionKey))
            {
                logger.Warning("lap buffer not created");
                CreateBuffer(statsPacketInfo.SessionKey);
                // we want to run the buffer I created
                if (startTimesDic.ContainsKey(statsPacketInfo.SessionKey))
                {
                    buffers[statsPacketInfo.SessionKey].Run();
                }
            }
            buffers[statsPacketInfo.SessionKey].Write(statsPacketInfo);
        }

        #endregion Public Methods

        #region Private Methods

        private void SessionStateNotifier_SessionStarted(object sender, SessionStateChangeInfo e)
        {
            CreateBuffer(e.SessionKey);
        }
        
         /// <summary>
         /// A session key that already has a buffer keeps it.
         /// </summary>
         private void CreateBuffer(string sessionKey)
         {
             var buffer = new RunnableBuffer<StatsPacketInfo>(
                 logger,
                 "lap_buffer",
                 bufferMetricUpdaterFactory?.Create(
                     new BufferMetricUpdaterCreationOption("lap_buffer")));

             buffer.ItemReady += Buffer_ItemReady;
             // TryAdd leaves an existing buffer for the key in place, so the session keeps its
             // original queue.
             buffers.TryAdd(sessionKey, buffer);
         }

        private void Buffer_ItemReady(object sender, StatsPacketInfo e)
        {
            ValidateLapInfo(e);
        }

        /// <summary>
        /// Only the first start time per session counts; it also requires that a buffer already
        /// exists for the session, because the indexer below throws KeyNotFoundException otherwise.
        /// </summary>
        private void PacketStartTimeNotifier_PacketStartTimeSet(object sender, (string SessionKey, ulong StartTime) e)
        {
            if (startTimesDic.ContainsKey(e.SessionKey))
            {
                return;
            }
            startTimesDic.Add(e.SessionKey, e.StartTime);
            buffers[e.SessionKey].Run();
        }

        private void ValidateLapInfo(StatsPacketInfo statsPacketInfo)
        {
            // A zero last-lap timestamp produces no event.
            if (statsPacketInfo.LapInfo.TimestampLastLap == 0)
            {
                return;
            }

            // A buffer only runs after its session's start time has been added, so the key is
            // present when this handler runs.
            var time = startTimesDic[statsPacketInfo.SessionKey];
            var lapInfo = statsPacketInfo.LapInfo;
            // For example, with start time 1000, a timestamp of 900 is replaced by 1000, while
            // 1200 is kept as it is.
            if (CheckIfTimestampIsEarlierThanStartTime(statsPacketInfo.SessionKey, statsPacketInfo.LapInfo.TimestampLastLap))
            {
                lapInfo = new LapInfo(statsPacketInfo.LapInfo.LastLapNumber,
                    statsPacketInfo.LapInfo.LapTriggerSourceType, time);
            }

            // HashSet.Add returns false for a repeated tuple, so the same lap is announced once,
            // and early timestamps raised to the same start time also merge into one event.
            if (processedLapMessages.Add((lapInfo.LastLapNumber,
                    lapInfo.TimestampLastLap,
                    lapInfo.LapTriggerSourceType,
                    statsPacketInfo.SessionKey)))
            {
                NewLapStarted?.Invoke(this, new ValidatedLapPacketInfo(new LapPacketInfo(lapInfo,
                    statsPacketInfo.AuxDataInfo,
                    statsPacketInfo.DataSource,
                    statsPacketInfo.SessionKey,
                    statsPacketInfo.DataBufferId, statsPacketInfo.MessageId, statsPacketInfo.OffloadData)));
            }
        }

        private bool CheckIfTimestampIsEarlierThanStartTime(string sessionKey, ulong timestamp)
        { 

            if (!startTimesDic.TryGetValue(sessionKey, out var time))
            { 
                // An unknown session counts as earlier, so its timestamp would be raised to the
                // start time.
                return true;
            }
            return time > timestamp;
        }
        #endregion Private Methods
    }
}
