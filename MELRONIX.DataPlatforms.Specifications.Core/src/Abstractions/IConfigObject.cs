/*
 * Minimal contract for a config object: it exposes only a ulong Id.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IConfigObject
    {
        ulong Id { get; }
    }
}
