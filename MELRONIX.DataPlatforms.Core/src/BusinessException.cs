namespace MELRONIX.DataPlatforms.Core;

/// <summary>
/// Carries only a message. No constructor for an inner exception is defined.
/// </summary>
public class BusinessException : Exception
{
    public BusinessException(string message) : base(message)
    {
    }
}
