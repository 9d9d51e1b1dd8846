using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// Writes each $ parameter of the code as its placeholder, "$vCar:G1" as "[vCar:G1]".
/// </summary>
internal sealed class ParameterTransformer : IParameterTransformer
{
    /// <summary> A parameter placeholder; group 1 is the parameter identifier. </summary>
    internal const string PlaceholderPattern = @"\[([a-zA-Z0-9:_]+)\]";

    private const string ParameterPattern = @"\$([a-zA-Z0-9:_]+)";

    public string Process(string code) => Regex.Replace(code, ParameterPattern, "[$1]");
}
