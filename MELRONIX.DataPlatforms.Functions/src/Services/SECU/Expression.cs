namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

/// <summary>
/// A virtual parameter expression: its code, the parameters the code reads (in the order of
/// their dataValues index), and how its value is masked and converted.
/// </summary>
public sealed class Expression(
    string identifier,
    IEnumerable<string> parameterIdentifiers,
    string code,
    IConversionDefinition conversionDefinition,
    IMaskInfo maskInfo) : IExpression
{
    public string Identifier { get; } = identifier;

    public IEnumerable<string> ParameterIdentifiers { get; } = parameterIdentifiers;

    public string Code { get; } = code;

    public IConversionDefinition ConversionDefinition { get; } = conversionDefinition;

    public IMaskInfo MaskInfo { get; } = maskInfo;
}
