/*
 * Contract that maps a uint id to a string result; implementations decide how the lookup is done.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface ICfgFileFinder
    {
        string Find(uint id);
    }
}
