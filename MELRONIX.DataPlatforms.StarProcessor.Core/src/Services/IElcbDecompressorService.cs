/*
 * Contract that returns the decompressed bytes of a section read from a StarBinaryReader.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;

internal interface IElcbDecompressorService
{
    byte[] DecompressSection(StarBinaryReader reader);
}
