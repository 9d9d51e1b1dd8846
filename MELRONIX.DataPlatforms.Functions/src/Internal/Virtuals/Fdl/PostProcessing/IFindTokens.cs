/*
 * Returns a string found in the given text, with a boolean flag that switches its behaviour.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface IFindTokens
{
    string Find(bool reverse, string text);
}
