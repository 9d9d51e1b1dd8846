using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;

namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Builds a licence from its JSON text, decrypted first when a key is given.
/// </summary>
public interface ILicenceFactory : IFactory<LicenceOptions, ILicence>
{
}
