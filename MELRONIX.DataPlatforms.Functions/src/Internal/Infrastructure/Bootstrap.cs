/*
 * Builds the dependency-injection container for the services listed below. The constructor
 * registers twenty interface-to-implementation pairs, builds the provider once and exposes it
 * read-only. Every registration is scoped, so within one scope each interface resolves to one
 * shared instance. Resolving straight from the root provider keeps one instance for that
 * provider's lifetime. BootstrapService owns an instance and disposes its provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Functions.Internal.SECU;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;
using Microsoft.Extensions.DependencyInjection;

namespace MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

[ExcludeFromCodeCoverage]
internal sealed class Bootstrap
{
    public Bootstrap()
    {
        // Registration must finish before BuildServiceProvider; services added to the collection
        // afterwards never reach the built provider.
        var services = new ServiceCollection();
        RegisterServices(services);

        // Each Bootstrap builds its own container, so two instances do not share resolved
        // services.
        this.ServiceProvider = services.BuildServiceProvider();
    }

    public IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Order matters only if an interface is registered twice: a request for a single service then
    /// gets the last registration.
    /// </summary>
    private static void RegisterServices(IServiceCollection services)
    {
        services.AddScoped<ISfdlCSharpConverter, SfdlCSharpConverter>();
        services.AddScoped<IVirtualParameterContextFactory, VirtualParameterContextFactory>();
        services.AddScoped<IFdlConverter, FdlConverter>();
        services.AddScoped<IVirtualParameterContextService, InternalVirtualParameterContextService>();
        services.AddScoped<ITokenFinder, TokenFinder>();
        services.AddScoped<IFixedValueSourceIdentifier, FixedValueSourceIdentifier>();
        services.AddScoped<ISourceIdentifierTransformer, SourceIdentifierTransformer>();
        services.AddScoped<IParameterTokenTransformer, ParameterTokenTransformer>();
        services.AddScoped<IMathFunctionsTokenTransformer, MathFunctionsTokenTransformer>();
        services.AddScoped<IBitwiseTokenTransformer, BitwiseTokenTransformer>();
        services.AddScoped<ISfdlTokenTransformer, SfdlTokenTransformer>();
        services.AddScoped<ICodePostProcessor, CodePostProcessor>();
        services.AddScoped<IInternalIVirtualParameterExpressionFactory, InternalIVirtualParameterExpressionFactory>();
        services.AddScoped<IBoilerPlateTransformer, BoilerPlateTransformer>();
        services.AddScoped<IVirtualParameterCompiler, CSharpVirtualParameterCompiler>();
        services.AddScoped<ISanitiseReturnTransformer, SanitiseReturnTransformer>();
        services.AddScoped<IInternalExpressionCodeGenerator, InternalExpressionCodeGenerator>();
        services.AddScoped<ISanitiseSemicolonTransformer, SanitiseSemicolonTransformer>();
        services.AddScoped<IParameterTransformer, ParameterTransformer>();
        services.AddScoped<IToCSharpParameterTransformer, ToCSharpParameterTransformer>();
    }
}
