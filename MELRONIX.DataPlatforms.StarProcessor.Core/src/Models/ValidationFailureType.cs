/*
 * Categories of validation failure, with Other covering any reason not listed.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models;

public enum ValidationFailureType
{
    Checksum,
    Length,
    Decompression,
    Version,
    ConfigId,
    Other
}
