namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary>
/// SFDL code could not be converted to C#.
/// </summary>
public class FdlCSharpConverterException(string message, Exception innerException) : Exception(message, innerException);
