namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    /// <summary>
    /// A configuration object read from a .pgv file.
    /// </summary>
    public interface IPgvConfigObject : IConfigObject
    {
    }
}
