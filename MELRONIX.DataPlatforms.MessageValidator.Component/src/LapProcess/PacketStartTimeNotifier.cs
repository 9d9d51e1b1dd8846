/*
 * Reports one start time per session, taken from the first message block that carries a sequence
 * number. Event special-function packets, telemetry packets and event blocks supply that value.
 * The listed non-sequenced kinds, and any unmatched type, are skipped without marking the session,
 * so a later block can still supply the start time. After the first report the session is
 * remembered and every later call for it returns at once.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.LapProcess
{
    public class PacketStartTimeNotifier : IPacketStartTimeNotifier
    {
        #region Private Fields

        /// <summary>
        /// Sessions that have already had a start time reported; entries are never removed, so a
        /// reused session key is not reported again.
        /// </summary>
        private readonly HashSet<string> processedSession = new ();

        #endregion Private Fields

        #region Public Events

        public event EventHandler<(string session, ulong timestamp)> PacketStartTimeSet;

        #endregion Public Events
        #region Public Methods

        public void CheckForStartTime(IBufferedMessageBlockInfo bufferedMessageBlockInfo)
        {
            if (processedSession.Contains(bufferedMessageBlockInfo.SessionKey))
            {
                return;
            }
            // The cases are tested from top to bottom, so the concrete types listed above are
            // handled before the broader ITelemetryPacketInfo case.
            switch (bufferedMessageBlockInfo.MessageBlockInfo)
            {
                case EmptyMessageBlockInfo _:
                case EmptySpecialFunctionPacketInfo _:
                case EndOfSessionBlockInfo _:
                case PgvIdSpecialSpecialFunctionPacketInfo _:
                case StartOfSessionBlockInfo _:
                case StatsPacketInfo _:
                case TuneDataSpecialFunctionPacketInfo _:
                case WideBandSpecialFunctionPacketInfo _:
                    return;

                // The sequence number of the first event info is used as the start time.
                case EventSpecialFunctionPacketInfo eventSpecialFunctionPacketInfo:
                    OnStartTimeSet(bufferedMessageBlockInfo.SessionKey,
                        eventSpecialFunctionPacketInfo.EventInfo1.SequenceNumber);
                    break;

                // Any block that implements ITelemetryPacketInfo and was not matched above
                // supplies its PacketBaseSequence.
                case ITelemetryPacketInfo telemetryPacketInfo:
                    OnStartTimeSet(bufferedMessageBlockInfo.SessionKey, telemetryPacketInfo.PacketBaseSequence);
                    break;

                case EventPacketBlockInfo eventPacketBlockInfo:
                    OnStartTimeSet(bufferedMessageBlockInfo.SessionKey,
                        eventPacketBlockInfo.EventPacketInfo.EventInfo.SequenceNumber);
                    break;
                default:
                    return;
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The session is recorded before the event is raised, so the event fires at most once per
        /// session.
        /// </summary>
        private void OnStartTimeSet(string sessionKey, ulong timestamp)
        {
            processedSession.Add(sessionKey);
            PacketStartTimeSet?.Invoke(this, (sessionKey, timestamp));
        }

        #endregion Private Methods
    }
}
