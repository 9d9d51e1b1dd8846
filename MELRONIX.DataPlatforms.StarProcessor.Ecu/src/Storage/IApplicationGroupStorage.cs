/*
 * Declares storage for application groups, added in bulk and read back by application name and
 * fully qualified id.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal interface IApplicationGroupStorage
{
    void AddRange(IEnumerable<ApplicationGroup> applicationGroups);

    IReadOnlyCollection<ApplicationGroup> Get(
        string appName,
        uint fullyQualifiedId
        );
}
