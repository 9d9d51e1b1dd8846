/*
 * Holds one row of DoubleSample values for RowDataPacketDto, which disposes the row when it is
 * itself disposed. The disposed flag makes sure each element is disposed only once, even if
 * Dispose is called again.
 */
using System;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    using MessagePack;
    using System.Diagnostics.CodeAnalysis;

    [MessagePackObject]
    public class SampleRowDto : IDisposable
    {
        [Key(0)]
        public readonly DoubleSample[] Values;

        private bool disposed;


        public SampleRowDto(int valueCount)
        {
            Values = new DoubleSample[valueCount];
        }

        /// <summary>
        /// MessagePack builds instances through this constructor, which keeps the caller's array
        /// reference rather than copying it.
        /// </summary>
        [SerializationConstructor]
        public SampleRowDto(DoubleSample[] values)
        {
            Values = values;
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
