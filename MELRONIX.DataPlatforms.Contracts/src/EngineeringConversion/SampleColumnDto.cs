/*
 * Holds one column of DoubleSample values at MessagePack key 0. PeriodicDataPacketDto disposes
 * each of its columns, and each column disposes its own elements.
 */
using MessagePack;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    [MessagePackObject]
    public class SampleColumnDto : IDisposable
    {
        [Key(0)]
        public readonly DoubleSample[] Values;

        private bool disposed;

        /// <summary>
        /// A negative valueCount makes the allocation throw, and zero gives an empty column whose
        /// Dispose loop does nothing.
        /// </summary>
        public SampleColumnDto(int valueCount)
        {
            Values = new DoubleSample[valueCount];
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                foreach (DoubleSample t in Values) t.Dispose();
            }

            disposed = true;
        }
    }
}
