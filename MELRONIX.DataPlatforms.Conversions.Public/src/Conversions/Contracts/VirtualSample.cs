namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

/// <summary>
/// One sample handed to a virtual parameter input.
/// </summary>
public sealed class VirtualSample
{
}
