/*
 * Pgv model: an optional header and body, a name, and a flag marking the content as encrypted.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class Pgv
{
    public PgvBody? Body { get; set; }
    public PgvHeader? Header { get; set; }
    public bool IsEncrypted { get; set; }
    public string? Name { get; set; }
}
