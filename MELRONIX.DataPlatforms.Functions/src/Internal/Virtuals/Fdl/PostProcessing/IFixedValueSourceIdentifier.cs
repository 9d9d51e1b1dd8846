/*
 * Maps code to a string result; bound to FixedValueSourceIdentifier in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface IFixedValueSourceIdentifier
{
    string Identify(string code);
}
