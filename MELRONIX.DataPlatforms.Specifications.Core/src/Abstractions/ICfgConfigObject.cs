namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    /// <summary>
    /// A configuration object read from a .cfg file.
    /// </summary>
    public interface ICfgConfigObject : IConfigObject
    {
    }
}
