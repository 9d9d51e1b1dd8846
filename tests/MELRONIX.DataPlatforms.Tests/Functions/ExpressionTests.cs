using System.Collections.Immutable;
using MELRONIX.DataPlatforms.Conversions.Public.Conversions;
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Tests.Functions;

public class ExpressionTests
{
    /// <summary>
    /// There is one conversion of each kind, so every kind's JSON shape goes through the round
    /// trip.
    /// </summary>
    public static TheoryData<string, IBaseConversionInfo> Conversions => new()
    {
        { "Rational", new RationalConversionInfo("r", "V", "%5.2f", 0, 1, 2, 0, 0, 1) },
        { "Formula", new FormulaConversionInfo("f", "bar", "%5.2f", "[fconv_dummy] * 2") },
        { "Table", new TableConversionInfo("t", "mm", "%5.2f", [0, 10], [0, 100], true) },
        { "Text", new TextConversionInfo("x", "", "%s", [0, 1], ["off", "on"], "unknown") },
    };

    [Theory]
    [MemberData(nameof(Conversions))]
    public void Expression_survives_the_json_round_trip(string type, IBaseConversionInfo conversion)
    {
        var expression = new VirtualParameterExpressionFactory().Create(
            "vSum:G1", "$a_G1 + $b_G1", ImmutableList.Create("G1"), new MaskInfoFactory().Create(0xF0), new ConversionDefinition(type, conversion));
        var serializer = new ExpressionJsonSerializer();

        var json = serializer.Serialize(expression);
        var copy = serializer.Deserialize(json);

        Assert.Equal(["a:G1", "b:G1"], copy.ParameterIdentifiers);
        Assert.Equal((0xF0u, ByteOrder.NotNecessary, (short)4), (copy.MaskInfo.BitMask, copy.MaskInfo.ByteOrder, copy.MaskInfo.BitsToShift));
        Assert.IsType(conversion.GetType(), copy.ConversionDefinition.Conversion);
        // Serializing the copy must give the same text, so the round trip loses nothing.
        Assert.Equal(json, serializer.Serialize(copy));
    }

    [Fact]
    public void Expression_code_generates_a_template_reading_its_parameters_in_order()
    {
        var expression = new VirtualParameterExpressionFactory().Create(
            "vDiff", "($b - $a) * 2 + sqrt($b)", ImmutableList<string>.Empty, new MaskInfoFactory().Create(0));

        var template = new CSharpVirtualParameterCompilerService().Compile(new ExpressionCodeGenerator().Generate(expression.Code));

        // Identifiers come in order of first use, b before a, and GetValue binds values in that
        // order. So (16 - 10) × 2 + sqrt(16) = 16.
        Assert.Equal(["b", "a"], expression.ParameterIdentifiers);
        Assert.Equal(16d, template.GetValue(0, [16d, 10d]), 9);
    }
}
