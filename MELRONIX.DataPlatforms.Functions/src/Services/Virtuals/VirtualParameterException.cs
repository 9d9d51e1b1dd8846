namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary>
/// A virtual parameter could not be built or compiled.
/// </summary>
public class VirtualParameterException(string message, Exception? innerException = null) : Exception(message, innerException);
