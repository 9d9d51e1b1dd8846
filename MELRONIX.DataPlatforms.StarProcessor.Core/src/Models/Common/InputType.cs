/*
 * Names the input kinds: none, analogue, digital, edge and parameter.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public enum InputType
{
    INPUT_NONE,
    INPUT_ANALOGUE,
    INPUT_DIGITAL,
    INPUT_EDGE,
    INPUT_PARAMETER
}
