/*
 * Adapts an event packet to the message block shape, copying its identifying fields once at
 * construction so callers read them without going back to the packet. Disposing releases both the
 * packet and its aux data, and the disposed flag makes any later Dispose call do nothing.
 */
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using System;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Buffers
{
    public class EventPacketBlockInfo : IMessageBlockInfo, IDisposable
    {
        private bool disposed;

        public EventPacketBlockInfo(EventPacketInfo eventPacketInfo)
        {
            EventPacketInfo = eventPacketInfo;
            AuxDataInfo = eventPacketInfo.AuxDataInfo;
            // EventInfo on the packet must be non-null here, or construction throws while reading
            // EventId.
            EventId = eventPacketInfo.EventInfo.EventId;
            DataSource = eventPacketInfo.DataSource;
            SessionKey = eventPacketInfo.SessionKey;
            DataBufferId = eventPacketInfo.DataBufferId;
            MessageId = eventPacketInfo.MessageId;
            OffloadData = eventPacketInfo.OffloadData;
        }

        public ushort EventId { get; }

        public EventPacketInfo EventPacketInfo { get; }

        public AuxDataInfo AuxDataInfo { get; }

        public string DataSource { get; }

        public string SessionKey { get; }

        public ulong DataBufferId { get; }

        public ulong MessageId { get; }

        public bool OffloadData { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released, but the object is still marked disposed, so a
        /// later Dispose(true) will not release the packet either.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                EventPacketInfo.Dispose();
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
