/*
 * A MessagePack-serializable special-function packet whose only payload is a header Word, carried
 * with AuxDataInfo and the routing fields. Disposing it disposes both the header and the
 * AuxDataInfo.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class WideBandSpecialFunctionPacketInfo : ISpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Every member is a get-only property with keys 1 to 7 in declaration order, and each is
        /// set once by the constructor.
        /// </summary>
        [Key(1)]
        public Word Header { get; }

        [Key(2)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(3)]
        public string DataSource { get; }

        [Key(4)]
        public string SessionKey { get; }

        [Key(5)]
        public ulong DataBufferId { get; }

        [Key(6)]
        public ulong MessageId { get; }

        [Key(7)]
        public bool OffloadData { get; }

        /// <summary>
        /// No argument is checked. A null Header or AuxDataInfo is accepted here and would throw
        /// only when Dispose(true) calls Dispose on it.
        /// </summary>
        public WideBandSpecialFunctionPacketInfo(
            Word header,
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            Header = header;
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffloadData = offloadData;
        }

        /// <summary>
        /// Header is disposed first, then AuxDataInfo. A Word's own Dispose only sets its flag, so
        /// disposing the header does nothing beyond marking it disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                Header.Dispose();
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
