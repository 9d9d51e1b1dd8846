/*
 * Declares storage for value conversions, filled per application name and fully qualified id, then
 * looked up by conversion name or by application.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal interface IConversionStorage
{
    void AddRange(string appName, uint fullyQualifiedAppId, ICollection<IValueConversion> conversions);

    /// <summary>
    /// The nullable return type leaves room for a name with no match.
    /// </summary>
    IValueConversion? Get(string conversionName);
    IReadOnlyCollection<IValueConversion> Get(string appName, uint fullyQualifiedAppId);
}
