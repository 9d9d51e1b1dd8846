using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;
using Microsoft.Extensions.DependencyInjection;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary> Compiles C# virtual parameter code into executable functions. </summary>
public sealed class CSharpVirtualParameterCompilerService : ICSharpVirtualParameterCompilerService
{
    /// <summary>
    /// Resolved once per instance from a fresh bootstrap container, so every instance of this
    /// service builds its own service provider.
    /// </summary>
    private readonly IVirtualParameterCompiler virtualParameterCompiler;

    /// <summary> Initializes a new instance of the <see cref="CSharpVirtualParameterCompilerService" /> class. </summary>
    /// <exception cref="System.InvalidOperationException">IVirtualParameterCompiler is not registered.</exception>
    public CSharpVirtualParameterCompilerService()
    {
        // Each construction creates a new BootstrapService and its container; cache the service
        // instance where compiling often.
        var builder = new BootstrapService();
        this.virtualParameterCompiler = builder.ServiceProvider.GetService<IVirtualParameterCompiler>()
                                        ?? throw new InvalidOperationException($"{nameof(IVirtualParameterCompiler)} is not registered.");
    }

    /// <summary>
    /// Compiles the specified formula code into an executable function.
    /// </summary>
    /// <param name="code">The formula code</param>
    /// <returns>An executable function.</returns>
    public IVirtualTemplate Compile(string code)
        => this.virtualParameterCompiler.GetExecutingFunction(code);
}
