using MELRONIX.DataPlatforms.Functions.Internal.SECU;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// Creates <see cref="IMaskInfo"/> based upon the arguments provided.
/// </summary>
public sealed class MaskInfoFactory : IMetricInfoFactory
{
    /// <summary>
    /// Generates a metric bit mask from the input integer.
    /// </summary>
    /// <param name="bitMask">The bit mask.</param>
    /// <returns>A new <see cref="IMaskInfo"/> from the arguments provided.</returns>
    public IMaskInfo Create(uint bitMask) => new MaskInfo(bitMask);
}
