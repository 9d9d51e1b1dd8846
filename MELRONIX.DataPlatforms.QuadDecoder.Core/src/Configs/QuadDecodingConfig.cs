/*
 * Holds the chosen batch decoding level in a read-only field that is set once at construction.
 */
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Configs
{
    public class QuadDecodingConfig
    {
        public readonly BatchDecodingLevel BatchDecodingLevel;

        public QuadDecodingConfig(BatchDecodingLevel batchDecodingLevel)
        {
            BatchDecodingLevel = batchDecodingLevel;
        }
    }
}
