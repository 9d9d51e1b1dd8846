/*
 * Holds blocks that need another attempt, grouped by session, and releases them in batches. While
 * a session is live, Write keeps each block, once per id, in that session's bag. Run, or the
 * session stopping, swaps in an empty bag and drains the old one on a background task into an
 * auto-starting writer queue, whose ItemReady is re-raised to this class's subscribers. After a
 * session stops, Write no longer holds blocks: each one goes straight to the writer queue unless
 * its retry count has reached the session's Run count plus one, in which case the purging strategy
 * takes it.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Buffers
{
    internal sealed class RetryBuffer : IRetryBuffer
    {
        private readonly IInvalidDataPurgingStrategy invalidDataPurgingStrategy;
        private readonly IMessageValidatorMetricUpdater? validatorMetricUpdater;

        private readonly IBuffer<IBufferedMessageBlockInfo> writerQueue;
        private readonly ILogger logger;
        private bool isRunning;
        private readonly object runLock = new object();
        /// <summary>
        /// Sessions reported stopped; from then on Write sends their blocks to the writer queue or
        /// to purging instead of holding them.
        /// </summary>
        private readonly HashSet<string> stoppedSessionKey = new HashSet<string>();
        /// <summary>
        /// Blocks held per session until the next Run or stop replays them; the replay replaces the
        /// bag rather than emptying it.
        /// </summary>
        private readonly Dictionary<string, ConcurrentBag<IBufferedMessageBlockInfo>> bufferDictionary = new Dictionary<string, ConcurrentBag<IBufferedMessageBlockInfo>>();
        /// <summary>
        /// Ids held per session, so the same wrapper is added at most once between two replays.
        /// </summary>
        private readonly Dictionary<string, HashSet<Guid>> bufferCapturedIdsInfo =
            new Dictionary<string, HashSet<Guid>>();

        /// <summary>
        /// Number of Run calls per session; for stopped sessions Write compares it with a block's
        /// retry count.
        /// </summary>
        private readonly Dictionary<string, int> runningTimesInfo = new Dictionary<string, int>();
        /// <summary>
        /// Sessions whose replay drains; only one replay at a time per session, and a replay
        /// requested meanwhile for that session is skipped.
        /// </summary>
        private readonly HashSet<string> sendingSessionKeys = new HashSet<string>();

        public RetryBuffer(
            ILogger logger,
            IInvalidDataPurgingStrategy invalidDataPurgingStrategy,
            ISessionStateNotifier sessionStateNotifier,
            IBufferMetricUpdaterFactory? bufferMetricUpdaterFactory,
            IMessageValidatorMetricUpdater? validatorMetricUpdater
            )
        {
            this.logger = logger;
            // Every released block passes through this queue. The metric updater is created only
            // when a factory is given, and the queue's ItemReady is handled by
            // WriterQueueItemReady.
            writerQueue = new AutoStartBuffer<IBufferedMessageBlockInfo>(
                logger,
                "retry_writer_buffer",
                bufferMetricUpdaterFactory?.Create(new BufferMetricUpdaterCreationOption("retry_writer_buffer")), null);
            writerQueue.ItemReady += WriterQueueItemReady;
            this.invalidDataPurgingStrategy = invalidDataPurgingStrategy;
            this.validatorMetricUpdater = validatorMetricUpdater;

            // The session start and stop events drive the per-session setup and the final replay.
            sessionStateNotifier.SessionStarted += SessionStateNotifier_SessionStarted;
            sessionStateNotifier.SessionStopped += SessionStateNotifier_SessionStopped;

        }

        public event EventHandler<IBufferedMessageBlockInfo>? ItemReady;

        /// <summary>
        /// Marks the session stopped before replaying, so blocks written during or after the replay
        /// bypass holding.
        /// </summary>
        public void Cancel(string sessionKey)
        {
            stoppedSessionKey.Add(sessionKey);
            SendOldBlockedData(sessionKey);
            
        }

        /// <summary>
        /// Each call raises the session's run count and replays whatever is held, even when the
        /// buffer is already running.
        /// </summary>
        public void Run(string sessionKey)
        {
            lock (runLock)
            {
                // A session's first Run stores 0 here, and the next line raises it to 1.
                if (!runningTimesInfo.TryGetValue(sessionKey, out var runTimes))
                {
                    runningTimesInfo.Add(sessionKey, 0);
                }
                runningTimesInfo[sessionKey] += 1;
                // SendOldBlockedData takes runLock again; C# locks are re-entrant on the same
                // thread, so this nested call does not block.
                SendOldBlockedData(sessionKey);

                if (isRunning)
                {
                    return;
                }

                logger.Info("retry buffer started");
                isRunning = true;
            }
        }

        public void Write(IBufferedMessageBlockInfo item)
        {
            lock (runLock)
            {
                if (stoppedSessionKey.Contains(item.SessionKey))
                {
                    runningTimesInfo.TryGetValue(item.SessionKey, out var currentRun);
                    // Example: after two Run calls currentRun is 2, so a block pushed three times
                    // (count 3 ≥ 3) is purged, while one pushed twice is requeued. A block coming
                    // from BufferToRetry has a count of at least 1, so in a stopped session that
                    // never ran it is purged.
                    if (item.BufferingInfo.Count >= currentRun + 1)
                    {
                        invalidDataPurgingStrategy.Purge(item, DateTime.Now);
                        return;
                    }

                    writerQueue.Write(item);
                    return;
                }
                // A live session holds the block until the next replay rather than sending it now.
                AddToBlockList(item);
            }
        }

        private void SessionStateNotifier_SessionStarted(object? sender, SessionStateChangeInfo e)
        {
            // A session key already present, for example after a block for it was held earlier,
            // keeps its held blocks.
            bufferDictionary.TryAdd(e.SessionKey, new ConcurrentBag<IBufferedMessageBlockInfo>());
            bufferCapturedIdsInfo.TryAdd(e.SessionKey, new HashSet<Guid>());
        }

        /// <summary>
        /// Called from Write while runLock is held, and creates the id set and the bag if the
        /// session has none yet.
        /// </summary>
        private void AddToBlockList(IBufferedMessageBlockInfo bufferedMessageBlockInfo)
        {

            bufferCapturedIdsInfo.TryGetValue(bufferedMessageBlockInfo.SessionKey, out var capturedIds);
            if (capturedIds == null)
            {
                capturedIds = new HashSet<Guid>();
                bufferCapturedIdsInfo.Add(bufferedMessageBlockInfo.SessionKey, capturedIds);

            }
            // A repeated id is dropped before the income metric, so a duplicate is neither counted
            // nor held twice.
            if (capturedIds.Contains(bufferedMessageBlockInfo.Id))
            {
                return;
            }

            validatorMetricUpdater?.IncRetryBufferIncomeCount(
                bufferedMessageBlockInfo.SessionKey,
                bufferedMessageBlockInfo.DataSource,
                bufferedMessageBlockInfo.MessageBlockInfo.GetType().Name,
                bufferedMessageBlockInfo.BufferingInfo.Count.ToString(),
                bufferedMessageBlockInfo.LastBufferInfo.BufferReason.ToString(),
                1);

            capturedIds.Add(bufferedMessageBlockInfo.Id);
            bufferDictionary.TryGetValue(bufferedMessageBlockInfo.SessionKey, out var readyToSendBuffer);
            if (readyToSendBuffer == null)
            {
                readyToSendBuffer =new ConcurrentBag<IBufferedMessageBlockInfo>();
                bufferDictionary.Add(bufferedMessageBlockInfo.SessionKey, readyToSendBuffer);
            }

            readyToSendBuffer.Add(bufferedMessageBlockInfo);
        }

        /// <summary>
        /// Swaps the session's bag and id set for empty ones under the lock, then drains the old
        /// bag outside it, so blocks written during the drain collect in the new bag for the next
        /// replay.
        /// </summary>
        private void SendOldBlockedData(string sessionKey)
        {
            ConcurrentBag<IBufferedMessageBlockInfo> readyToSendBuffer;
            HashSet<Guid> capturedIds;
            lock (runLock)
            {
                // Only one replay per session runs at a time; a second request made while one is
                // running returns here without waiting for it.
                if (sendingSessionKeys.Contains(sessionKey))
                {
                    return;
                }

                sendingSessionKeys.Add(sessionKey);
                bufferDictionary.TryGetValue(sessionKey, out readyToSendBuffer);
                bufferCapturedIdsInfo.TryGetValue(sessionKey, out capturedIds);
                if (readyToSendBuffer == null)
                {
                    bufferDictionary.Add(sessionKey, new ConcurrentBag<IBufferedMessageBlockInfo>());
                }
                else
                {
                    bufferDictionary[sessionKey] = new ConcurrentBag<IBufferedMessageBlockInfo>();
                }

                if (capturedIds == null)
                {
                    bufferCapturedIdsInfo.Add(sessionKey, new HashSet<Guid>());
                }
                else
                {
                    bufferCapturedIdsInfo[sessionKey] = new HashSet<Guid>();
                }

                // If either collection was absent, nothing was held. The sending mark is cleared
                // so a later call can proceed, and the new empty collections are left in place.
                if (readyToSendBuffer == null || capturedIds == null)
                {
                    sendingSessionKeys.Remove(sessionKey);
                    return;
                }
            }

            // The caller returns before the drain finishes; the local variables still refer to the
            // old bag and id set.
            Task.Run(() =>
            {
                logger.Info("Checking readyToSendBuffer");
                while (readyToSendBuffer.Any())
                {
                    // TryTake can return nothing if the bag empties between Any and the take, so a
                    // null result simply loops back to check again.
                    readyToSendBuffer.TryTake(out var bufferedMessageBlockInfo);
                    if (bufferedMessageBlockInfo != null)
                    {
                        writerQueue.Write(bufferedMessageBlockInfo);
                        continue;
                    }
                }

                logger.Info("Finished processing readyToSendBuffer");
                // Cleared only after draining, so a replay requested meanwhile for this session is
                // skipped.
                lock (runLock)
                {
                    sendingSessionKeys.Remove(sessionKey);
                }
                // Any finished drain sets this to false, so the next Run logs the start message
                // again.
                isRunning = false;
                // This set has already been replaced in the dictionary, so clearing it affects
                // only the old batch.
                capturedIds.Clear();
            });
        }

        /// <summary>
        /// Subscribers run first; the outgoing metric is counted after they return.
        /// </summary>
        private void WriterQueueItemReady(object? sender, IBufferedMessageBlockInfo e)
        {
            ItemReady?.Invoke(sender, e);
            validatorMetricUpdater?.IncRetryBufferedOutgoingCount(
                e.MessageBlockInfo.SessionKey,
                e.MessageBlockInfo.DataSource,
                e.MessageBlockInfo.GetType().Name,
                e.BufferingInfo.Count.ToString(),
                e.LastBufferInfo.BufferReason.ToString(),
                1
            );
        }

        /// <summary>
        /// A stopped session gets one final replay through Cancel.
        /// </summary>
        private void SessionStateNotifier_SessionStopped(object? sender, SessionStateChangeInfo e)
        {
            Cancel(e.SessionKey);
        }
    }
}
