/*
 * Describes one event with a sequence number, a 16-bit event id and three Words of event data, all
 * set once from the primary constructor.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [ExcludeFromCodeCoverage]
    public class EventInfo(
        ulong sequenceNumber,
        ushort eventId,
        Word eventWord0,
        Word eventWord1,
        Word eventWord2)
        : IDisposable
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public readonly ulong SequenceNumber = sequenceNumber;

        public readonly ushort EventId = eventId;

        public readonly Word EventWord0 = eventWord0;

        public readonly Word EventWord1 = eventWord1;

        public readonly Word EventWord2 = eventWord2;

        /// <summary>
        /// When disposing is true, disposes all three event Words. The flag makes a repeated call
        /// return before any Word is disposed a second time. EventSpecialFunctionPacketInfo holds
        /// two of these and disposes both.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                EventWord0.Dispose();
                EventWord1.Dispose();
                EventWord2.Dispose();
            }

            disposed = true;
        }
    }
}
