/*
 * Answers licence checks: consortium checks go to LicenceUtilities, option checks go through the
 * legacy licence inside an Entities.Licence, and Validate reports validity as a list of messages.
 */
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MAT.OCS.RDA;

namespace MELRONIX.DataPlatforms.Licence.Core;

public sealed class LicenceValidator : ILicenceValidator
{
	public bool ValidateConsortium(ILicence licence , uint consortiumId)
		=> LicenceUtilities.IsLicencedToOpenSession( consortiumId );


	public bool ValidateOption( ILicence licence , string option )
	{
		var concreteLicence = licence as Entities.Licence;
		// Other ILicence types carry no legacy licence, so the option counts as unlicensed.
		if( concreteLicence == null ) return false;

		return concreteLicence.LegacyLicence.ValidateOption( licence.LicenceProgramName , option );
	}


	public IReadOnlyList<string> Validate( ILicence validationObj )
	{
		var result = new List<string>();

		if( !validationObj.LicenceValid )
		{
			result.Add( "Invalid Licence" );
		}

		return result;
	}
}
