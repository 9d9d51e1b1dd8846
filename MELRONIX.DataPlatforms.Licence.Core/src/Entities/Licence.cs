using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;

namespace MELRONIX.DataPlatforms.Licence.Core.Entities;

//WRAPPER CLASS TO ALLOW INJECTION - LEGACY CLASS PROVIDED BY MAT.OCS LICENSE MANAGER
[ExcludeFromCodeCoverage]
public sealed class Licence : ILicence
{
    /// <summary>
    /// Exposes only the program name and validity of the wrapped licence, which stays available
    /// through LegacyLicence.
    /// </summary>
    public Licence(MAT.OCS.Utilities.Interfaces.ILicence licence) => LegacyLicence = licence;

    public string LicenceProgramName => LegacyLicence.LicenceProgramName;
    public bool LicenceValid => LegacyLicence.LicenceValid;

    public MAT.OCS.Utilities.Interfaces.ILicence LegacyLicence { get; }
}
