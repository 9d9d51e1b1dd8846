/*
 * Holds two bytes and the 16-bit value built from them, as an IWord. Its Dispose only marks the
 * instance as disposed.
 */
namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base
{
    public class Word : IWord
    {
        public readonly byte LoByte;
        public readonly byte HiByte;
        public readonly ushort Value;
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            return $"{Value}";
        }
        /// <summary>
        /// Value takes loByte as its upper eight bits and hiByte as its lower eight. For example,
        /// hiByte 0x01 and loByte 0x02 give 0x0201, which is 513.
        /// </summary>
        public Word(byte hiByte, byte loByte)
        {
            LoByte = loByte;
            HiByte = hiByte;
            Value = (ushort)((loByte << 8) | hiByte);
        }

        public static readonly Word Zero = new(0, 0);

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
        }
    }
}
