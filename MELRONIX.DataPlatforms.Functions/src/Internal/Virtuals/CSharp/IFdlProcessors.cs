namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;

/// <summary>
/// Marks the class whose static members the generated virtual parameter code calls.
/// </summary>
public interface IFdlProcessors
{
}
