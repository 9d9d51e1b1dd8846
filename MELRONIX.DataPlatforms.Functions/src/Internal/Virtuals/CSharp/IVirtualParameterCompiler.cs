/*
 * A public contract that turns function text into an IVirtualTemplate; Bootstrap binds it to
 * CSharpVirtualParameterCompiler.
 */
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;

public interface IVirtualParameterCompiler
{
    IVirtualTemplate GetExecutingFunction(string functionText);
}
