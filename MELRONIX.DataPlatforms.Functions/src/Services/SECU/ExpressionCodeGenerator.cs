using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;
using MELRONIX.DataPlatforms.Functions.Internal.SECU;

using Microsoft.Extensions.DependencyInjection;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Service that Transforms Csharp/Sfdl virtual parameter expressions into their equivalent C# code.
/// </summary>
public class ExpressionCodeGenerator : IExpressionCodeGenerator
{
    private readonly IInternalExpressionCodeGenerator transformer;

    /// <summary> Initializes a new instance of the <see cref="ExpressionCodeGenerator" /> class.</summary>
    /// <exception cref="System.InvalidOperationException">IInternalExpressionCodeGenerator is not registered.</exception>
    public ExpressionCodeGenerator()
    {
        var builder = new BootstrapService();
        this.transformer = builder.ServiceProvider.GetService<IInternalExpressionCodeGenerator>()
                                         ?? throw new InvalidOperationException($"{nameof(IInternalExpressionCodeGenerator)} is not registered.");
    }

    /// <summary> Generates compilable C# code from the provided code expression.</summary>
    /// <param name="code">The SFDL/CSHARP expression to transform.</param>
    /// <returns>Csharp based code.</returns>
    public string Generate(string code) => this.transformer.Generate(code);
}
