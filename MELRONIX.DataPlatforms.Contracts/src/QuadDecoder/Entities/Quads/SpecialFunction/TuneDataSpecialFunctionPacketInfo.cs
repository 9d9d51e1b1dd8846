/*
 * A MessagePack-serializable special-function packet for tune data. It holds a sequence number,
 * two TuneBlockInfo records, a controller id and the IsTuneAactive flag, alongside AuxDataInfo and
 * the routing fields. Disposing it disposes both tune blocks and the AuxDataInfo.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class TuneDataSpecialFunctionPacketInfo : IStandardSpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The properties hold keys 6 to 11 and the tune fields below hold keys 1 to 5, so the
        /// serialized order follows the key numbers rather than the declaration order.
        /// </summary>
        [Key(6)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(7)]
        public string DataSource { get; }

        [Key(8)]
        public string SessionKey { get; }

        [Key(9)]
        public bool OffloadData { get; }

        [Key(10)]
        public ulong DataBufferId { get; }

        [Key(11)]
        public ulong MessageId { get; }

        [Key(1)]
        public readonly ulong SequenceNumber;

        [Key(2)]
        public readonly TuneBlockInfo TuneAblockInfo;

        [Key(3)]
        public readonly TuneBlockInfo TuneBblockInfo;

        [Key(4)]
        public readonly byte ControllerId;

        [Key(5)]
        public readonly bool IsTuneAactive;
        
        /// <summary>
        /// Both TuneBlockInfo arguments are stored by reference and later disposed by this object,
        /// so disposing this packet also disposes the blocks the caller passed in.
        /// </summary>
        public TuneDataSpecialFunctionPacketInfo(
            ulong sequenceNumber,
            TuneBlockInfo tuneAblockInfo,
            TuneBlockInfo tuneBblockInfo,
            byte controllerId,
            bool isTuneAactive,
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            SequenceNumber = sequenceNumber;
            TuneAblockInfo = tuneAblockInfo;
            TuneBblockInfo = tuneBblockInfo;
            ControllerId = controllerId;
            IsTuneAactive = isTuneAactive;
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            OffloadData = offloadData;
            DataBufferId = dataBufferId;
            MessageId = messageId;
        }

        /// <summary>
        /// Disposes the B block before the A block, then AuxDataInfo. The flag keeps a second call
        /// from repeating this.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                TuneBblockInfo.Dispose();
                TuneAblockInfo.Dispose();
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
