namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base
{
    /// <summary>
    /// Represents constants related to Retran quads.
    /// </summary>
    internal static class RetranExQuadConstants
    {
        /// <summary>
        /// Represents a constant value for the size of a quad in bytes.
        /// </summary>
        public const int SizeOfRetranQuadExInBytes = 142;

        /// <summary>
        /// Represents a constant value for the size of the Auxiliary Section of a Quad in words.
        /// </summary>
        public const int SizeOfQuadAuxSectionInWords = 7;

        /// <summary>
        /// Represents the size of the quad body in words.
        /// </summary>
        public const int SizeOfQuadBodyInWords = 64;

        /// <summary>
        /// The packet size flag bit picks one of the two block sizes; a 64-word body holds four
        /// small blocks or one large block.
        /// </summary>
        public const int SmallMessageBlockSize = 16;

        public const int LargeMessageBlockSize = 64;
        /// <summary>
        /// The special function mask keeps the low 12 bits, while the stats mask also clears bit 0.
        /// </summary>
        public const ushort SpecialFunctionParamIdMask = 0b0000111111111111;
        public const ushort StatsParamIdMask = 0b0000111111111110;
    }
}
