namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

/// <summary>
/// SFDL code did not parse, or its parse tree holds a term the converter does not handle.
/// </summary>
public class ParseTreeTraversalException(string message) : Exception(message);
