/*
 * A MessagePack-serializable special-function packet that carries two EventInfo records plus the
 * AuxDataInfo and routing fields shared with the other packet infos. Disposing it disposes the
 * AuxDataInfo and then both EventInfo objects, which in turn dispose their Words.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class EventSpecialFunctionPacketInfo : IStandardSpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public EventSpecialFunctionPacketInfo(
            EventInfo eventInfo1,
            EventInfo eventInfo2,
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            EventInfo1 = eventInfo1;
            EventInfo2 = eventInfo2;
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffloadData = offloadData;
        }

        /// <summary>
        /// Key numbers set the serialized positions. The two EventInfo fields take keys 1 and 2, so
        /// the properties start at key 3 even though they are declared first.
        /// </summary>
        [Key(3)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(4)]
        public string DataSource { get; }

        [Key(5)]
        public string SessionKey { get; }

        [Key(6)]
        public ulong DataBufferId { get; }

        [Key(7)]
        public ulong MessageId { get; }

        [Key(8)]
        public bool OffloadData { get; }

        [Key(1)]
        public readonly EventInfo EventInfo1;

        [Key(2)]
        public readonly EventInfo EventInfo2;

        /// <summary>
        /// The flag check stops a second Dispose call from disposing the AuxDataInfo and both
        /// EventInfo children again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                AuxDataInfo.Dispose();
                EventInfo1.Dispose();
                EventInfo2.Dispose();
            }

            disposed = true;
        }
    }
}
