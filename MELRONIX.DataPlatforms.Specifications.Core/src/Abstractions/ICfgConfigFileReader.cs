namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    /// <summary>
    /// Reads a .cfg file into its configuration object.
    /// </summary>
    public interface ICfgConfigFileReader : IConfigFileReader
    {
    }
}
