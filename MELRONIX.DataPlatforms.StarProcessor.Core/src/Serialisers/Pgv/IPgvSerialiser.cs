/*
 * Public entry point that turns named PGV bytes into a Pgv model. The alias below makes Pgv refer
 * to the model type, not to its namespace.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

using Pgv = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv.Pgv;

public interface IPgvSerialiser
{
    Pgv Deserialise(
        byte[] pgvBytes,
        string pgvName,
        bool headerOnly);
}
