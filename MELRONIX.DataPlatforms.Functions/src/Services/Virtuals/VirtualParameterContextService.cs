using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

using Microsoft.Extensions.DependencyInjection;

using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary>
/// Creates a Virtual Parameter Context for Fdl languages.
/// </summary>
public class VirtualParameterContextService : IVirtualParameterContextService
{
    /// <summary>
    /// This holds the internal implementation resolved from the container, not this wrapper; calls
    /// are forwarded to it.
    /// </summary>
    private readonly IVirtualParameterContextService internalContextService;

    /// <summary> Initializes a new instance of the <see cref="VirtualParameterContextService" /> class.</summary>
    /// <exception cref="System.InvalidOperationException">IVirtualParameterContextService is not registered.</exception>
    public VirtualParameterContextService()
    {
        // A new container is built on every construction of this service.
        var builder = new BootstrapService();
        this.internalContextService = builder.ServiceProvider.GetService<IVirtualParameterContextService>()
                                      ?? throw new InvalidOperationException($"{nameof(IVirtualParameterContextService)} is not registered.");
    }

    /// <summary>
    /// Factory method for creating a new VirtualParameterContext for SFDL/SECU/PDL/FDL.
    /// </summary>
    /// <param name="language">Specified language.</param>
    /// <param name="code">The formula code.</param>
    /// <param name="appGroups">The application groups list to use.</param>
    /// <returns>
    /// A newly created VirtualParameterContext.
    /// </returns>
    public VirtualParameterContext Create(LanguageType language, string code, IImmutableList<string> appGroups) =>
        this.internalContextService.Create(
            language,
            code,
            appGroups);
}
