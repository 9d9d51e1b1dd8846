namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Returns the registered licence.
/// </summary>
public interface ILicenceProvider : IProvider<ILicence>
{
}
