/*
 * Creates an essentials service for the given session key.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification;

public interface IEssentialServiceFactory
{
    IEssentialsService Create(string sessionKey);
}
