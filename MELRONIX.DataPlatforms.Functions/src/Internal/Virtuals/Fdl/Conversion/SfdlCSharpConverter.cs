/*
 * Converts FDL source to C# text by parenthesising it, parsing it with FdlSharpGrammar and running
 * the writing traversal over the tree. The recorded names are then grouped into a list pairing
 * each function with its argument names. Parse errors, and any exception raised during conversion,
 * surface as FdlCSharpConverterException.
 */
using System.Globalization;
using System.Text;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;
using Irony.Parsing;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

internal class SfdlCSharpConverter : ISfdlCSharpConverter
{
    private const string FunctionName = "functionName";
    private const string ArgumentName = "argumentName";

    public FdlConversionResult Convert(string fdlCode)
    {
        var parser = new Parser(new FdlSharpGrammar());
        var sanitisedFdlCode = SanitiseParentheses(fdlCode);

        try
        {
            var parseTree = parser.Parse(sanitisedFdlCode);

            // All parser messages are joined into one exception message, one line each, holding
            // the parsed code, the message and its location. It is thrown inside the try, so the
            // catch below wraps it too.
            if (parseTree.HasErrors())
            {
                var errorMessages = new StringBuilder();

                foreach (var message in parseTree.ParserMessages)
                {
                    if (errorMessages.Length > 0)
                    {
                        errorMessages
                            .AppendLine();
                    }

                    _ = errorMessages
                           .Append(sanitisedFdlCode)
                           .Append(' ')
                           .Append(message.Message)
                           .Append(' ')
                           .Append(message.Location);
                }

                throw new ParseTreeTraversalException(errorMessages.ToString());
            }

            var stringBuilder = new StringBuilder();
            var csharpContext = new CSharpContext();

            using (var writer = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
            {
                // ToList forces the lazy traversal to run; without enumerating it, nothing would
                // be written.
                parseTree.Root.DepthFirstTraversal(csharpContext, writer, true)
                    .ToList();

                sanitisedFdlCode = stringBuilder.ToString();
            }

            // Argument names were recorded before the name of their call, and reversing puts each
            // functionName ahead of them. For example f($a, $b) records $a, $b, f, which after
            // reversal groups as f with [$b, $a].
            csharpContext.Metadata.Reverse();

            var functionMap = new List<KeyValuePair<string, List<string>>>();

            foreach (var pair in csharpContext.Metadata)
            {
                if (pair.Key == FunctionName)
                {
                    functionMap.Add(new KeyValuePair<string, List<string>>(pair.Value, new List<string>()));
                }

                if (pair.Key == ArgumentName)
                {
                    // Each argumentName goes to the most recently seen functionName entry.
                    functionMap[functionMap.Count - 1].Value.Add(pair.Value);
                }
            }

            return new FdlConversionResult(sanitisedFdlCode, functionMap);
        }
        catch (Exception ex)
        {
            throw new FdlCSharpConverterException(ex.Message, ex);
        }
    }

    // This is a hack to account for paranthesis mismatch in our code.

    private static string SanitiseParentheses(string code)
    {
        // For example "$a + 1" becomes "($a + 1)"; no balance check is made.
        code = "(" + code + ")";

        return code;
    }
}
