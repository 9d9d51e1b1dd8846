/*
 * Turns raw file bytes into a Pgv model. The bytes go through the decompressor service, which also
 * reports whether the file was encrypted. The header and then the body are read from the
 * decompressed content with one reader and one shared MfcClassReader. The body read depends on the
 * header, because the header's binary image count is passed to the body serialiser.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

using Pgv = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv.Pgv;

/// <summary>
/// PGV Serialiser
/// </summary>
/// <seealso cref="IPgvSerialiser" />
internal class PgvSerialiser : IPgvSerialiser
{
    #region Fields

    private readonly IPgvDecompressorService decompressorService;
    private readonly IPgvBodySerialiser      pgvBodySerialiser;
    private readonly IPgvHeaderSerialiser    pgvHeaderSerialiser;

    #endregion

    public PgvSerialiser(IPgvDecompressorService decompressorService, IPgvHeaderSerialiser pgvHeaderSerialiser, IPgvBodySerialiser pgvBodySerialiser)
    {
        this.decompressorService = decompressorService;
        this.pgvHeaderSerialiser = pgvHeaderSerialiser;
        this.pgvBodySerialiser   = pgvBodySerialiser;
    }

    #region Implementation of IPGVSerializer

    /// <summary>
    /// PGV Deserialiser
    /// </summary>
    /// <param name="pgvBytes"></param>
    /// <param name="pgvName"></param>
    /// <param name="headerOnly"></param>
    public Pgv Deserialise(byte[] pgvBytes, string pgvName, bool headerOnly)
    {
        var pgv = new Pgv
        {
            Name = pgvName
        };
        // The encryption flag is taken from the decompressor result, before any content is read.
        var decryptHeader = decompressorService.Decompress(pgvBytes);

        pgv.IsEncrypted = decryptHeader.IsFileEncrypted;

        using var reader = new StarBinaryReader(decryptHeader.GZipFile);

        // The header and body serialisers receive the same classReader instance, so any state it
        // keeps while reading class records carries from header to body.
        var classReader = new MfcClassReader();

        pgv.Header = pgvHeaderSerialiser.Deserialise(reader, classReader);

        // Header-only reads stop here and leave Body unset, so callers must not expect a body in
        // that case.
        if (headerOnly)
        {
            return pgv;
        }

        // This requires the header's ProgramBinaryBuffer and its BinaryImages array to be set.
        var numberOfImages = pgv.Header.ProgramBinaryBuffer.BinaryImages.Length;

        pgv.Body = pgvBodySerialiser.Deserialise(reader, classReader, numberOfImages);

        return pgv;
    }

    #endregion
}
