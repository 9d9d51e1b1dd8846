/*
 * Declares a lookup that yields a Pgv by program and application id, with an optional path hint.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public interface IPgvRepository
{
    Pgv GetPgv(ushort programId, ushort appId, string? pathHint = null);
}
