namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Registers a licence with the licence library.
/// </summary>
public interface ILicenceSaver
{
    void Add(ILicence licence);
}
