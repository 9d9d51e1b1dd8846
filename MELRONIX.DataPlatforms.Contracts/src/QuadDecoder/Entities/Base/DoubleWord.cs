/*
 * Joins two 16-bit Words into one 32-bit value and keeps both parts. Disposing a DoubleWord
 * disposes the two Words it holds.
 */
namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base
{
    public class DoubleWord : IDisposable
    {
        public readonly Word LoWord;
        public readonly Word HiWord;
        public readonly uint Value;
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
        /// Arguments come high word first. Value puts HiWord in the top 16 bits and LoWord in the
        /// bottom 16. For example, HiWord 1 and LoWord 2 give 1 &lt;&lt; 16 | 2 = 65538.
        /// </summary>
        public DoubleWord(Word hiWord, Word loWord)
        {
            LoWord = loWord;
            HiWord = hiWord;
            var word0 = (uint)loWord.Value;
            var word1 = (uint)HiWord.Value;
            Value = word1 << 16 | word0;
        }

        public static readonly DoubleWord Zero = new(Word.Zero, Word.Zero);

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                HiWord.Dispose();
                LoWord.Dispose();
            }

            disposed = true;
        }
    }
}
