/*
 * A public factory that produces a VirtualParameterContext from a language, code and app groups.
 * Bootstrap binds it to InternalVirtualParameterContextService, and
 * IVirtualParameterContextFactory offers the same call without a language.
 */
using System.Collections.Immutable;
using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

public interface IVirtualParameterContextService
{
    VirtualParameterContext Create(LanguageType language, string code, IImmutableList<string> appGroups);
}
