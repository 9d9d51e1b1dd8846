using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;
using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals;

/// <summary>
/// Internal Service for VirtualParameterContext.
/// </summary>
/// <seealso cref="IVirtualParameterContextService" />
internal class InternalVirtualParameterContextService(
    IFdlConverter fdlConverter,
    IVirtualParameterContextFactory virtualParameterContextFactory) : IVirtualParameterContextService
{
    /// <summary>
    /// Factory method for creating a new VirtualParameterContext for SFDL/SECU/PDL/FDL.
    /// </summary>
    /// <param name="language">Specified language.</param>
    /// <param name="code">The formula code.</param>
    /// <param name="appGroups">The application groups list to use.</param>
    /// <returns>
    /// A newly created VirtualParameterContext.
    /// </returns>
    /// <exception cref="System.ArgumentOutOfRangeException">language - null.</exception>
    public VirtualParameterContext Create(LanguageType language, string code, IImmutableList<string> appGroups)
    {
        // Empty or null code is rejected before conversion, so the converter never sees it.
        Guard.IsNullOrEmpty(code, nameof(code));

        // The formula is first converted from the chosen language into C#, and only the result is
        // given to the context factory.
        code = fdlConverter.Convert(language, code);
        return virtualParameterContextFactory.Create(code, appGroups);
    }
}
