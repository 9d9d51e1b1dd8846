/*
 * Builds a VirtualParameterContext from code and app groups; unlike
 * IVirtualParameterContextService, it takes no LanguageType.
 */
using System.Collections.Immutable;
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface IVirtualParameterContextFactory
{
    VirtualParameterContext Create(string code, IImmutableList<string> appGroups);
}
