namespace MELRONIX.DataPlatforms.Contracts.Licencing;

/// <summary>
///     Definition of methods used to get the RDA license structures from .rda files
/// </summary>
public interface IRdaSettingsLoader
{
    /// <summary>
    /// Settings are held per session key; clear them when the session ends.
    /// </summary>
    void InitialiseRdaValidatorForSession(string sessionKey);

    void ClearRdaSettingsForSession(string sessionKey);
    RdaSettings Get(string sessionKey, RdaLoaderInfo id);
}
