/*
 * A public entry point that compiles a code string into an IVirtualTemplate.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

public interface ICSharpVirtualParameterCompilerService
{
    IVirtualTemplate Compile(string code);
}
