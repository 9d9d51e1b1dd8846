using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// Writes each parameter placeholder as dataValues[n], n counting the distinct parameters in the
/// order they first appear, which is the order of the expression's ParameterIdentifiers.
/// </summary>
internal sealed class ToCSharpParameterTransformer : IToCSharpParameterTransformer
{
    public string Process(string code)
    {
        var indices = new Dictionary<string, int>();
        return Regex.Replace(code, ParameterTransformer.PlaceholderPattern, match =>
        {
            if (!indices.TryGetValue(match.Groups[1].Value, out var index))
            {
                index = indices.Count;
                indices.Add(match.Groups[1].Value, index);
            }

            return $"dataValues[{index}]";
        });
    }
}
