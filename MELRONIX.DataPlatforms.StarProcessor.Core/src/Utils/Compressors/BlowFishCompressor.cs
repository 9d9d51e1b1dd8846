using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Compressors;

/// <summary>
/// Blowfish in ECB mode over 8-byte blocks, keyed with the ASCII bytes of the given key.
/// </summary>
internal class BlowFishCompressor
{
    private const int BlockSize = 8;
    private readonly BlowfishEngine engine = new();

    public BlowFishCompressor(string key)
    {
        engine.Init(false, new KeyParameter(Encoding.ASCII.GetBytes(key)));
    }

    /// <summary>
    /// Decrypts whole 8-byte blocks of source into destination; a trailing partial block is left as it is.
    /// </summary>
    public void Decrypt(byte[] source, Span<byte> destination)
    {
        for (var offset = 0; offset + BlockSize <= source.Length; offset += BlockSize)
        {
            engine.ProcessBlock(source.AsSpan(offset, BlockSize), destination.Slice(offset, BlockSize));
        }
    }
}
