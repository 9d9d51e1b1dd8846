using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;

/// <summary>
/// Returns the crypto header whose blob bytes are extracted and normalised; the zlib inflate
/// happens in the serialiser.
/// </summary>
internal interface IPgvDecompressorService
{
    /// <summary>
    /// Extract a PGV's CRYPTO_HEADER block > CBLOB bytes and normalise them.
    /// Unpacking the zlib compressed bytes is done by the serialiser itself.
    /// We're executing the whole serialisation visitor process within the service too.
    /// </summary>
    CryptoHeader Decompress(byte[] data);
}
