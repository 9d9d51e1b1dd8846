using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Validators;

/// <summary>
/// Checks the bytes of one raw quad before they are turned into words.
/// </summary>
internal interface IRawQuadFactoryValidator : IValidator<byte[]>
{
}
