using System.Collections.Immutable;
using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Tests.Functions;

public class VirtualParameterTests
{
    /// <summary>
    /// ^ is a power (1 + 3² = 10). 4660 &amp; 0xFF = 52, and 52 &gt;&gt; 2 = 13. True is 1. ~ works
    /// on 32-bit unsigned values, so ~5 &amp; ~6 = 4294967288. Values bind by SourceIdentifiers
    /// order, not formula order.
    /// </summary>
    [Theory]
    [InlineData("$a_G1 + $b_G1 ^ 2", new[] { "a:G1", "b:G1" }, new[] { 1d, 3d }, 10d)]
    [InlineData("($x & 0xFF) >> 2", new[] { "x" }, new[] { 4660d }, 13d)]
    [InlineData("~$x & 0xF", new[] { "x" }, new[] { 5d }, 10d)]
    [InlineData("max($a,$b) > 1", new[] { "a", "b" }, new[] { 0.5d, 3d }, 1d)]
    [InlineData("$a <> 1 && $b > 2", new[] { "a", "b" }, new[] { 2d, 3d }, 1d)]
    [InlineData("$a >> $b", new[] { "a", "b" }, new[] { 16d, 2d }, 4d)]
    [InlineData("~$a & ~$ab", new[] { "ab", "a" }, new[] { 6d, 5d }, 4294967288d)]
    [InlineData("$ECU:max + 1", new[] { "ECU:max" }, new[] { 2d }, 3d)]
    [InlineData("$v_G1 + $v_G1x_G1", new[] { "v_G1x:G1", "v:G1" }, new[] { 2d, 1d }, 3d)]
    public void Sfdl_formula_compiles_to_a_template_that_computes_it(string sfdl, string[] identifiers, double[] values, double expected)
    {
        var context = new VirtualParameterContextService().Create(LanguageType.Sfdl, sfdl, ImmutableList.Create("G1"));

        Assert.Equal(identifiers, context.SourceIdentifiers);
        var template = new CSharpVirtualParameterCompilerService().Compile(context.FunctionText);
        // Results are compared to nine decimal places.
        Assert.Equal(expected, template.GetValue(0, values), 9);
    }

    [Fact]
    public void Sfdl_syntax_error_surfaces_as_the_converter_exception()
    {
        var exception = Assert.Throws<FdlCSharpConverterException>(
            () => new VirtualParameterContextService().Create(LanguageType.Sfdl, "$a +* 2", ImmutableList<string>.Empty));

        // The parse failure stays reachable as the inner exception.
        Assert.IsType<ParseTreeTraversalException>(exception.InnerException);
    }

    [Fact]
    public void Code_that_does_not_compile_surfaces_as_a_virtual_parameter_exception()
    {
        Assert.Throws<VirtualParameterException>(() => new CSharpVirtualParameterCompilerService().Compile("class Broken {"));
    }
}
