/*
 * Hands the legacy licence inside an Entities.Licence to the static RdaValidator.ConfigureLicence.
 */
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MAT.OCS.RDA;

namespace MELRONIX.DataPlatforms.Licence.Core.Repositories;

public sealed class LicenceSaver : ILicenceSaver
{
	public void Add( ILicence licence )
	{
		var concreteLicence = licence as Entities.Licence;

		RdaValidator.ConfigureLicence( concreteLicence!.LegacyLicence );
	}
}
