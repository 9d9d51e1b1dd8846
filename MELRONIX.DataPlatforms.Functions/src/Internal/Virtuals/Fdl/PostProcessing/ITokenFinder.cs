namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Finds the first or last $ token in a text.
/// </summary>
internal interface ITokenFinder : IFindTokens
{
}
