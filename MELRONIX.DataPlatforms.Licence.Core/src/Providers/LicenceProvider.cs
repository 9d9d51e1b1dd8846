/*
 * Resolves the registered legacy licence from the ServiceLocator and wraps it in an
 * Entities.Licence.
 */
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MAT.OCS.RDA;

namespace MELRONIX.DataPlatforms.Licence.Core.Providers;

public sealed class LicenceProvider : ILicenceProvider
{
	public ILicence Provide()
	{
		
#pragma warning disable CA1031
		// A null lookup, or any exception while resolving or wrapping, ends as the same
		// BusinessException, "Licence not registered!".
		try

		{
			var legacyLicence = ServiceLocator.GetInstance<MAT.OCS.Utilities.Interfaces.ILicence>();

			return legacyLicence is null ? throw new BusinessException( "Licence not registered!" ) : new Entities.Licence( legacyLicence );
		}
		catch
#pragma warning restore CA1031
		{
			throw new BusinessException( "Licence not registered!" );
		}
	}
}
