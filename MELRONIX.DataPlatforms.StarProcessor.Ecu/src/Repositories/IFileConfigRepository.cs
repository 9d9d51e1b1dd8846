/*
 * Config repository set up with search root directories and a local path, optionally copying files
 * there.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public interface IFileConfigRepository : IConfigRepository
{
    void SetConfigDirectoryRoots(IEnumerable<string> paths);

    void SetLocalPath(string path, bool copyLocal);
}
