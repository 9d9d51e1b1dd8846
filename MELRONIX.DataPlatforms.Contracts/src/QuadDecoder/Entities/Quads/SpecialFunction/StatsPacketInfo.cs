/*
 * A MessagePack-serializable special-function packet that carries lap statistics in a LapInfo and
 * configuration identity in a ConfigInfo, along with AuxDataInfo and routing fields. Disposing it
 * disposes AuxDataInfo, then LapInfo, then ConfigInfo.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class StatsPacketInfo : ISpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// LapInfo and ConfigInfo are public readonly fields on keys 1 and 2, and the properties
        /// continue from key 3. The key number, not the declaration order, decides each member's
        /// serialized position, so each member needs a distinct key.
        /// </summary>
        [Key(1)]
        public readonly LapInfo LapInfo;
        [Key(2)]
        public readonly ConfigInfo ConfigInfo;

        public StatsPacketInfo(
            LapInfo lapInfo,
            ConfigInfo configInfo,
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            LapInfo = lapInfo;
            ConfigInfo = configInfo;
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffloadData = offloadData;
        }
        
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

        /// <summary>
        /// Repeated calls return at the flag check, so this object disposes its three children at
        /// most once.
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
                LapInfo.Dispose();
                ConfigInfo.Dispose();
            }

            disposed = true;
        }
    }
}
