/*
 * Reads one section from a StarBinaryReader and zlib-inflates it, checking the output against the
 * stored uncompressed length.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;


internal class ElcbDecompressorService : IElcbDecompressorService
{
	public byte[] DecompressSection(StarBinaryReader reader)
	{
		byte[] result = null;
		int uncompressedLength = 0;
		ushort marker = reader.ReadUInt16();
		int compressedLength = Convert.ToInt32(marker);
		// A zero marker means an empty section with no length fields.
		if (marker == 0)
		{
			result = [];
			return result;
		}
		// Any other marker must be 0xFFFF, after which a 32-bit compressed length and a 32-bit
		// uncompressed length precede the zlib data.
		if ((compressedLength & 0xFFFF) != 65535)
		{
			throw new Exception("Compressed length invalid");
		}
		compressedLength = reader.ReadInt32();
		uncompressedLength = reader.ReadInt32();
		using (MemoryStream compressedStream = new MemoryStream(reader.ReadBytes(compressedLength)))
		{
			using MemoryStream decompressedStream = new MemoryStream();
			using var zlibStream = new Ionic.Zlib.ZlibStream(compressedStream, Ionic.Zlib.CompressionMode.Decompress);
			zlibStream.CopyTo(decompressedStream);
			result = decompressedStream.ToArray();
		}
		if (result == null || result.Length != uncompressedLength)
		{
			throw new Exception("Decompression Error!");
		}
		return result;
	}
}
