/*
 * Contract for getting an instance of any reference type T on request.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;

internal interface IResolverService
{
    T Resolve<T>() where T : class;
}
