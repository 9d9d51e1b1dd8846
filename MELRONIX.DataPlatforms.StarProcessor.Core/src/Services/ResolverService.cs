/*
 * Wraps a type-to-object delegate so callers can request instances by generic type.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Services;


internal class ResolverService : IResolverService
{
    private readonly Func<Type, object> resolverFunc;

    public ResolverService(Func<Type, object> resolverFunc)
    {
        this.resolverFunc = resolverFunc;
    }

    public T Resolve<T>() where T : class
    {
        // Returns null when the delegate's result isn't a T.
        return resolverFunc.Invoke(typeof(T)) as T;
    }
}
