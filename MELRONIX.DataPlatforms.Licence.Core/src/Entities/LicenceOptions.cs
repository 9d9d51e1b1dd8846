using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Licence.Core.Entities;

/// <summary>
/// Licence text and key passed to EncryptLicence or DecryptLicence. A null or empty key leaves the
/// licence unchanged.
/// </summary>
[ExcludeFromCodeCoverage]
public sealed class LicenceOptions
{
    public LicenceOptions(string licence, string key)
    {
        Licence = licence;
        Key = key;
    }

    internal string Licence { get; set; }
    internal string Key { get; set; }
}
