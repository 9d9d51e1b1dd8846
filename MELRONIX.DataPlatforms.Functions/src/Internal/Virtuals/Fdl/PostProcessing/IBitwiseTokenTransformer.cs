namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Makes ~ work on the unsigned value of a $ token.
/// </summary>
internal interface IBitwiseTokenTransformer : ITokenTransformer
{
}
