namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Turns the trailing application group of one SFDL token into its ':' form.
/// </summary>
internal interface ISfdlTokenTransformer : ITokenWithAppGroupsTransformer
{
}
