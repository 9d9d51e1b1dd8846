/*
 * Internal record of a file's encryption header: an encryption id, offset and length, an encrypted
 * flag, a signature and a GZip memory stream.
 */
using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
internal class CryptoHeader
{
    /// <summary>
    /// Signature starts as a three-element array, so it is not null right after construction.
    /// </summary>
    public CryptoHeader()
    {
        Signature = new byte[3];
    }

    public byte EncryptionId { get; set; }

    public uint EncryptionLength { get; set; }

    public uint EncryptionOffset { get; set; }

    public MemoryStream GZipFile { get; set; }

    public bool IsFileEncrypted { get; set; }

    public byte[] Signature { get; set; }
}
