/*
 * Turns on metrics only for the file-based repository implementations. Returns true when the
 * metrics object was handed over, and false for any other implementation, which is left untouched.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public static class RepositoryExtensions
{
    public static bool EnableMetrics(this IPgvRepository repository, IRepositoryMetrics metrics)
    {
        // A null repository also fails this pattern, so it returns false instead of throwing.
        if (repository is not FilePgvRepository filePgvRepository)
        {
            return false;
        }

        filePgvRepository.EnableMetrics(metrics);
        return true;
    }

    public static bool EnableMetrics(this IConfigRepository repository, IRepositoryMetrics metrics)
    {
        if (repository is not FileConfigRepository fileConfigRepository)
        {
            return false;
        }

        fileConfigRepository.EnableMetrics(metrics);
        return true;
    }
}
