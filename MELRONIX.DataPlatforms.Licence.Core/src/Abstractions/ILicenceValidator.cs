using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Adds consortium and option checks to the base licence validation.
/// </summary>
public interface ILicenceValidator : IValidator<ILicence>
{
    bool ValidateConsortium(ILicence licence, uint consortiumId);
    bool ValidateOption(ILicence licence, string option);
}
