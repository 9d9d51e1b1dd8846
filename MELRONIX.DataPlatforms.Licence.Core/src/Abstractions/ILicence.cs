namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Validity and program name of a generated or loaded licence.
/// </summary>
public interface ILicence
{
    bool LicenceValid { get; }
    string LicenceProgramName { get; }
}
