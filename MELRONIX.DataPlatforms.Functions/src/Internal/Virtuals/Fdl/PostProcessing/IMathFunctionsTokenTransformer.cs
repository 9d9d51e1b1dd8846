namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Rewrites ^ as pow and points the math functions at SfdlProcessors.
/// </summary>
internal interface IMathFunctionsTokenTransformer : ITokenTransformer
{
}
