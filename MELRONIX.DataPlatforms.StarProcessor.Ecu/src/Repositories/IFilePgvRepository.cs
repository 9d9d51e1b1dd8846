/*
 * PGV repository set up with search root directories and a local path, optionally copying files
 * there.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public interface IFilePgvRepository : IPgvRepository
{
    void SetPgvDirectoryRoots(IEnumerable<string> paths);

    void SetLocalPath(string path, bool copyLocal);
}
