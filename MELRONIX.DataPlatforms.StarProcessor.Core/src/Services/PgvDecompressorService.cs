/*
 * Turns a byte buffer into a decompressed GZip stream wrapped in a CryptoHeader. When the buffer
 * starts with a three-byte signature, a 12-byte header supplies a key index, an offset and a
 * length. Bytes before the offset may be XOR-inverted, whole 8-byte blocks from the offset on are
 * Blowfish-decrypted with the indexed key, and the result is gunzipped. Without the signature the
 * whole buffer is gunzipped as-is, signature bytes included. The gunzipped output comes from a
 * pooled stream manager and is rewound before it is returned.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;

using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Compressors;
using Microsoft.IO;

internal class PgvDecompressorService : IPgvDecompressorService
{
    private readonly RecyclableMemoryStreamManager recyclableMemoryStreamManager = new();
    private static readonly string[] g_pszEncryptionKeys =
    [
        "<encryption-key-0>",
        "<encryption-key-1>"
    ];

    private const byte EncodingMagic1 = 0xCA;
    private const byte EncodingMagic2 = 0xEE;
    private const byte EncodingMagic3 = 0xEC;
    private const ushort EncryptionKeyCount = 2;
    private const int SizeOfCryptoHeader = 12;
    private const byte Xor = 0xFF;

    public CryptoHeader Decompress(byte[] data)
    {
        CryptoHeader ret = new();
        using (BinaryReader reader = new(new MemoryStream(data)))
        {
            // set input stream position to beginning
            reader.BaseStream.Seek(0, SeekOrigin.Begin);

            ret.Signature[0] = reader.ReadByte();
            ret.Signature[1] = reader.ReadByte();
            ret.Signature[2] = reader.ReadByte();

            // identify if crypto header is present
            if (ret.Signature[0] == EncodingMagic1 && ret.Signature[1] == EncodingMagic2 && ret.Signature[2] == EncodingMagic3)
            {
                ret.IsFileEncrypted = true;
                ret.EncryptionId = reader.ReadByte();

                // The id indexes g_pszEncryptionKeys, so only 0 and 1 pass.
                if (ret.EncryptionId >= EncryptionKeyCount)
                {
                    throw new Exception("Invalid encryption");
                }

                ret.EncryptionOffset = reader.ReadUInt32();
                ret.EncryptionLength = reader.ReadUInt32();

                // get encrypted data length
                long iDataLength = reader.BaseStream.Length - SizeOfCryptoHeader;

                byte[] compressedData = reader.ReadBytes((int)iDataLength);
                BlowFishCompressor compressor;

                // if we are not encrypting with the built-in key, skip past start offset
                if (ret.EncryptionId > 0)
                {
                    uint offset = ret.EncryptionOffset;

                    // Offset zero is rejected; otherwise the first offset-1 bytes are inverted,
                    // e.g. offset 5 inverts bytes 0 to 3.
                    if (offset == 0 || offset - 1 > compressedData.Length)
                    {
                        throw new Exception("Invalid encryption");
                    }

                    for (int i = 0; i < offset - 1; i++)
                    {
                        compressedData[i] ^= Xor;
                    }
                }

                // decrypt data
                compressor = new BlowFishCompressor(g_pszEncryptionKeys[ret.EncryptionId]);

                // Blowfish compression requires exactly 8 byte chunks
                if (iDataLength > ret.EncryptionOffset && ret.EncryptionLength > 0)
                {
                    uint encryptedLength = (uint)iDataLength - ret.EncryptionOffset;
                    // Only whole 8-byte blocks are decrypted: with 100 payload bytes and offset
                    // 10, 90 bytes remain and the remainder is 2, so 88 bytes are decrypted and
                    // bytes 98 and 99 are left as they are at this step.
                    uint remainder = encryptedLength % 8;
                    if (remainder != 0)
                    {
                        encryptedLength -= remainder;
                    }

                    // buffer copy: skips first n bytes of encryption header, copies only what was encrypted
                    byte[] tempEncryptedData = new byte[(int)encryptedLength];
                    Buffer.BlockCopy(compressedData, (int)ret.EncryptionOffset, tempEncryptedData, 0, (int)encryptedLength);
                    // The copy is the decryption input, and the span covers the same region of
                    // compressedData it was taken from.
                    compressor.Decrypt(tempEncryptedData, compressedData.AsSpan((int)ret.EncryptionOffset, tempEncryptedData.Length));
                    // For non-zero ids the leftover tail is XOR-inverted except for its last byte;
                    // in the example above only byte 98 is inverted.
                    if (ret.EncryptionId > 0 && remainder > 1)
                    {
                        var offset = ret.EncryptionOffset + encryptedLength;
                        for (int i = 0; i < remainder - 1; i++)
                        {
                            compressedData[offset + i] ^= Xor;
                        }
                    }
                }

                using (var inputStream = new MemoryStream(compressedData))
                {
                    inputStream.Seek(0, SeekOrigin.Begin);
                    ret.GZipFile = Decompress(inputStream);
                }
            }
            else
            {
                // Rewinds past the three signature bytes already read so the GZip reader sees the
                // buffer from its start.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                ret.GZipFile = Decompress(reader.BaseStream);
            }
        }

        return ret;
    }

    // Wrapper that decompresses a GZip stream with GZipStream
    private MemoryStream Decompress(Stream stream)
    {
        MemoryStream outputStream = recyclableMemoryStreamManager.GetStream();
        // note: the GZipSteam *must* be disposed, even though this function returns successfully
        using (var input = new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Decompress, false))
        {
            input.CopyTo(outputStream);
        }

        outputStream.Seek(0, SeekOrigin.Begin);
        return outputStream;
    }
}
