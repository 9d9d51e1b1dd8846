using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;
using MELRONIX.DataPlatforms.Functions.Internal.SECU;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Creates a new Expression from the supplied code.
/// </summary>
public class VirtualParameterExpressionFactory : IVirtualParameterExpressionFactory
{
    /// <summary>
    /// Resolved once from its own bootstrap container at construction.
    /// </summary>
    private readonly IInternalIVirtualParameterExpressionFactory factory;

    /// <summary> Initializes a new instance of the <see cref="VirtualParameterExpressionFactory" /> class.</summary>
    /// <exception cref="System.InvalidOperationException">IInternalIVirtualParameterExpressionFactory is not registered.</exception>
    public VirtualParameterExpressionFactory()
    {
        // Each instance builds its own container.
        var bootstrap = new BootstrapService();
        this.factory = bootstrap.ServiceProvider.GetService<IInternalIVirtualParameterExpressionFactory>()
                       ?? throw new InvalidOperationException($"{nameof(IInternalIVirtualParameterExpressionFactory)} is not registered.");
    }

    /// <summary>
    /// Creates the specified code.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    /// <param name="code">The code.</param>
    /// <param name="appGroups">The application groups to use.</param>
    /// <param name="maskInfo">The metric related mask info.</param>
    /// <param name="conversionDefinition">The Conversion Definition to transform the value with.</param>
    /// <returns>A new <see cref="IExpression"/>.</returns>
    public IExpression Create(
        string identifier,
        string code,
        IImmutableList<string> appGroups,
        IMaskInfo maskInfo,
        IConversionDefinition? conversionDefinition = null) =>
        this.factory.Create(identifier, code, appGroups, maskInfo, conversionDefinition);
}
