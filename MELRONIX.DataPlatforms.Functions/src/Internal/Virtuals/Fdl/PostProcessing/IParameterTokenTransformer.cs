namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Rewrites every $ token of the code through the SFDL token transformer.
/// </summary>
internal interface IParameterTokenTransformer : ITokenWithAppGroupsTransformer
{
}
