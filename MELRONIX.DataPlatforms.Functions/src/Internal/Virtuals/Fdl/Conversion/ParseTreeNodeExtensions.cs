/*
 * Turns an Irony parse tree into C# source text while walking it depth first, and records function
 * names and their `$` arguments in the context's metadata. DepthFirstTraversal is a lazy iterator,
 * so text is written to the writer only as the sequence is enumerated, and those writes interleave
 * with the nodes it yields. Callers must therefore consume the whole sequence. Token nodes are
 * written as they appear, while statement, binary operator, function call and argument nodes get
 * special handling. That handling adds semicolons, parentheses, != for <>, and Convert.ToInt64,
 * ToInt32 or ToUInt32 wrappers. PureTraversal and FilteredTraversal are preorder walks that write
 * nothing and are used to inspect operand and argument subtrees.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Irony.Parsing;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

internal static class ParseTreeNodeExtensions
{
    private const string NotEqualToOperator = "<>";
    private const string CNotEqualToOperator = "!=";
    /// <summary>
    /// Term name of binary operator nodes, which are read as left operand, operator token and right
    /// operand at child positions 0, 1 and 2.
    /// </summary>
    private const string BinOpExpression = "bin_op_expression";

    /// <summary>
    /// Yields startNode, then handles each child in order and recurses, so startNode itself is
    /// never written, only its descendants. convertToDouble makes integer Number tokens print as
    /// doubles and is passed down to recursive calls, though some branches set or override it.
    /// </summary>
    internal static IEnumerable<ParseTreeNode> DepthFirstTraversal(this ParseTreeNode startNode, CSharpContext context, TextWriter textWriter, bool convertToDouble)
    {
        yield return startNode;

        foreach (var child in startNode.ChildNodes)
        {
            var childTerm = child.Term.ToString();

            if (child.Token != null)
            {
                var childToken = child.Token.Text;

                // Only Number tokens without a dot are reformatted, parsing and printing in the
                // invariant culture. For example "5" becomes "5.0", while "2.5" is written
                // unchanged.
                if (convertToDouble && childTerm == "Number" && child.Token.Text.IndexOf(".", StringComparison.Ordinal) == -1)
                {
                    childToken = Convert.ToDouble(child.Token.Text, CultureInfo.InvariantCulture).ToString("0.0", CultureInfo.InvariantCulture);
                }

                // Every token is preceded by a space, so output reads like " $a + 1.0".
                textWriter.Write(" " + childToken);
                yield return child;

                continue;
            }

            switch (childTerm)
            {
                case "statement":
                    {
                        // A statement that has other than exactly one child is skipped: nothing
                        // from its subtree is written or yielded.
                        if (child.ChildNodes.Count != 1)
                        {
                            break;
                        }

                        var statementChild = child.ChildNodes[0].Term.ToString();

                        switch (statementChild)
                        {
                            case "expression":
                                // Recursion is on the statement node itself, which re-yields it
                                // and then walks its single expression child, so the semicolon
                                // follows the whole expression.
                                foreach (var childNode in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                                {
                                    yield return childNode;
                                }

                                textWriter.Write(";");

                                break;
                            case "embedded_statement":
                                foreach (var childNode in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                                {
                                    yield return childNode;
                                }

                                break;
                            // Any other single child term aborts the conversion.
                            default:
                                throw new
                                    ParseTreeTraversalException("Unhandled term: " + statementChild);
                        }

                        break;
                    }
                case BinOpExpression:
                    {
                        var leftOperandNode = child.ChildNodes[0];
                        var binaryOperatorNode = child.ChildNodes[1];
                        var rightOperandNode = child.ChildNodes[2];

                        // Finds the operator of the nearest enclosing binary expression, starting
                        // the check two levels above child. If no ancestor is a binary expression,
                        // parentOperator stays empty.
                        var parentNode = child.ParentNode;
                        var parentOperator = string.Empty;

                        var binOperator = binaryOperatorNode.Token.Text;
                        while (true)
                        {
                            parentNode = parentNode.ParentNode;

                            if (parentNode != null)
                            {
                                if (parentNode.Term.ToString() != BinOpExpression)
                                {
                                    continue;
                                }

                                var binOpTokenChild = parentNode.ChildNodes[1];

                                if (binOpTokenChild != null)
                                {
                                    parentOperator = binOpTokenChild.Token.Text;
                                }
                            }

                            break;
                        }

                        // The binary expression node is yielded here, and its three children are
                        // handled below rather than by the default recursion.
                        yield return child;

                        // regexZeroFill matches ~, >> or << anywhere in the operator, so >>= and
                        // <<= match too. The single > or < in regexLogical would also match inside
                        // >> or <<, which is why the bitwise case is tested first.
                        var regexZeroFill = new Regex("(~|>{2}|<{2})", RegexOptions.IgnoreCase);
                        var regexArithmetic = new Regex(@"[\+\-\*\/%\^]", RegexOptions.IgnoreCase);
                        var regexLogical = new Regex("(&{2}|(\\|{2})|[>]|[<]|={2}|>=|<=|<>|!=)", RegexOptions.IgnoreCase);

                        // For bitwise and shift operators, an operand whose leading token starts
                        // with $ is wrapped in a Convert call so it becomes an integer. The
                        // leading token is the first one found before any nested binary
                        // expression.
                        if (binOperator is "&" or "|" ||
                            regexZeroFill.Match(binOperator).Success)
                        {
                            var leftOperand = leftOperandNode.FilteredTraversal(new List<string> { BinOpExpression })
                                .FirstOrDefault(x => x.Token != null);

                            var rightOperand = rightOperandNode.FilteredTraversal(new List<string> { BinOpExpression })
                                .FirstOrDefault(x => x.Token != null);

                            if (leftOperand != null && leftOperand.Token.Text.StartsWith("$", StringComparison.Ordinal))
                            {
                                textWriter.Write(" Convert.ToInt64(");
                                // This assigns the parameter itself, so true also holds for the
                                // later children of startNode handled by this loop.
                                convertToDouble = true;

                                foreach (var node in DepthFirstTraversal(leftOperandNode, context, textWriter, convertToDouble))
                                {
                                    yield return node;
                                }

                                textWriter.Write(")");
                            }
                            else
                            {
                                foreach (var node in DepthFirstTraversal(leftOperandNode, context, textWriter, convertToDouble))
                                {
                                    yield return node;
                                }
                            }

                            textWriter.Write(" " + binOperator);
                            yield return binaryOperatorNode;

                            if (rightOperand != null && rightOperand.Token.Text.StartsWith("$", StringComparison.Ordinal))
                            {
                                // A shift count is wrapped in Convert.ToInt32 because C# shift
                                // counts are int, while other operands use Convert.ToInt64. For
                                // example "$a << $b" writes " Convert.ToInt64( $a) <<
                                // Convert.ToInt32( $b)".
                                textWriter.Write(binOperator.StartsWith(">>", StringComparison.Ordinal) || binOperator.StartsWith("<<", StringComparison.Ordinal) ? " Convert.ToInt32(" : " Convert.ToInt64(");
                                convertToDouble = true;

                                foreach (var node in DepthFirstTraversal(rightOperandNode, context, textWriter, convertToDouble))
                                {
                                    yield return node;
                                }

                                textWriter.Write(")");
                            }
                            else
                            {
                                // For these operators a literal right operand keeps its integer
                                // form, so "$a & 3" writes " Convert.ToInt64( $a) & 3". For other
                                // operators matched above, Number tokens on the right become
                                // doubles.
                                var verbatim = binOperator switch
                                {
                                    ">>" or "<<" or "<<=" or ">>=" or "&" or "|" or "~" => true,
                                    _ => false
                                };

                                foreach (var node in DepthFirstTraversal(rightOperandNode, context, textWriter, !verbatim))
                                {
                                    yield return node;
                                }
                            }

                            break;
                        }

                        // A logical or comparison operator whose enclosing operator is bitwise,
                        // shift, arithmetic or absent is wrapped in Convert.ToInt64, turning its
                        // bool result into 1 or 0. For example "$a > 2" at top level writes "
                        // Convert.ToInt64( $a > 2.0)".
                        if (parentOperator == "&" || parentOperator == "|" ||
                            regexZeroFill.Match(parentOperator).Success ||
                            regexArithmetic.Match(parentOperator).Success ||
                            string.IsNullOrEmpty(parentOperator))
                        {
                            if (regexLogical.Match(binOperator).Success)
                            {
                                textWriter.Write(" Convert.ToInt64(");
                                convertToDouble = true;

                                foreach (var node in DepthFirstTraversal(leftOperandNode, context, textWriter, convertToDouble))
                                {
                                    yield return node;
                                }

                                // "<>" is written as "!=".
                                if (binOperator.Equals(NotEqualToOperator))
                                {
                                    textWriter.Write(" " + CNotEqualToOperator);
                                }
                                else
                                {
                                    textWriter.Write(" " + binOperator);
                                }

                                yield return binaryOperatorNode;

                                foreach (var node in DepthFirstTraversal(rightOperandNode, context, textWriter, convertToDouble))
                                {
                                    yield return node;
                                }

                                textWriter.Write(")");

                                break;
                            }
                        }

                        // Reached when a comparison sits under a logical or comparison operator,
                        // or when the operator is neither logical nor bitwise. A comparison stays
                        // bool and is only parenthesised, as "( $a > 2.0)", and any other operator
                        // is written plainly between its operands.
                        if (regexLogical.Match(binOperator).Success)
                        {
                            textWriter.Write("(");

                            foreach (var node in DepthFirstTraversal(leftOperandNode, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }

                            textWriter.Write(" " + (binOperator.Equals(NotEqualToOperator) ? CNotEqualToOperator : binOperator));

                            yield return binaryOperatorNode;

                            foreach (var node in DepthFirstTraversal(rightOperandNode, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }

                            textWriter.Write(")");
                        }
                        else
                        {
                            foreach (var node in DepthFirstTraversal(leftOperandNode, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }

                            textWriter.Write(" " + binOperator);

                            yield return binaryOperatorNode;

                            foreach (var node in DepthFirstTraversal(rightOperandNode, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }
                        }

                        break;
                    }
                case "function_call":
                    {
                        // Unlike the search above, this one starts at the direct parent and stops
                        // at the nearest binary expression. Its character class also matches any
                        // operator containing & or |, such as && and ||.
                        var parentNode = child.ParentNode;
                        var parentBinaryOperatorFound = false;
                        var regexBinaryOperators = new Regex("([&|~]|>{2}|<{2})", RegexOptions.IgnoreCase);

                        while (parentNode != null)
                        {
                            if (parentNode.Term.ToString() == BinOpExpression)
                            {
                                parentBinaryOperatorFound = regexBinaryOperators.Match(parentNode.ChildNodes[1].Token.Text).Success;
                                break;
                            }

                            parentNode = parentNode.ParentNode;
                        }

                        // A call under such an operator is wrapped in Convert.ToUInt32 so the
                        // operation receives an integer operand.
                        if (parentBinaryOperatorFound)
                        {
                            textWriter.Write(" Convert.ToUInt32(");

                            foreach (var node in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }

                            textWriter.Write(")");
                        }
                        else
                        {
                            foreach (var node in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                            {
                                yield return node;
                            }
                        }

                        // The name is the first token under the call's first child. It is recorded
                        // after the call's subtree was traversed, so the argumentName entries of
                        // this call and the names of nested calls are added before it.
                        var functionName = child.ChildNodes[0].PureTraversal().First(x => x.Token != null).Token.Text;
                        context.Metadata.Add(new KeyValuePair<string, string>("functionName", functionName));

                        break;
                    }
                case "argument":
                    {
                        foreach (var node in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                        {
                            yield return node;
                        }

                        // Looks for any function_call ancestor, starting two levels above child.
                        var parentNode = child.ParentNode;
                        var functionCallFound = false;

                        while (true)
                        {
                            parentNode = parentNode.ParentNode;

                            if (parentNode != null)
                            {
                                if (parentNode.Term.ToString() != "function_call")
                                {
                                    continue;
                                }

                                functionCallFound = true;
                            }

                            break;
                        }

                        // only capture function's parameters and ignore any function parameters that it itself took.

                        if (functionCallFound)
                        {
                            // Only `$` tokens are recorded, and only for an argument with no
                            // nested call or argument inside. So in f($a, g($b)) the argument
                            // g($b) adds nothing itself, while $b is recorded when its own
                            // argument node is handled.
                            var argumentNodes = child.ChildNodes[0].PureTraversal();

                            if (!argumentNodes.Any(x => x.Term.ToString() == "function_call" || x.Term.ToString() == "argument"))
                            {
                                foreach (var argumentNode in argumentNodes
                                    .Where(tokenNode => tokenNode != null)
                                    .Where(x => x.Token != null && x.Token.Text.StartsWith("$", StringComparison.Ordinal)))
                                {
                                    context.Metadata.Add(new KeyValuePair<string, string>("argumentName", argumentNode.Token.Text));
                                }
                            }
                        }

                        break;
                    }
                default:
                    {
                        foreach (var childNode in DepthFirstTraversal(child, context, textWriter, convertToDouble))
                        {
                            yield return childNode;
                        }

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Preorder walk yielding startNode and then every descendant, recursing into non-token
    /// children. A null startNode yields just that null.
    /// </summary>
    internal static IEnumerable<ParseTreeNode> PureTraversal(this ParseTreeNode startNode)
    {
        yield return startNode;

        if (startNode != null)
        {
            foreach (var child in startNode.ChildNodes)
            {
                if (child.Token == null)
                {
                    foreach (var childNode in PureTraversal(child))
                    {
                        yield return childNode;
                    }

                    continue;
                }

                yield return child;
            }
        }
    }

    /// <summary>
    /// Same as PureTraversal, except that at startNode's own level the walk stops at the first
    /// non-token child whose term is in filteredList. Deeper levels use PureTraversal and ignore
    /// the filter, which lets the binary expression case find an operand's leading token without
    /// entering a nested binary expression.
    /// </summary>
    internal static IEnumerable<ParseTreeNode> FilteredTraversal(this ParseTreeNode startNode, List<string> filteredList)
    {
        yield return startNode;

        if (startNode != null)
        {
            foreach (var child in startNode.ChildNodes)
            {
                if (child.Token == null)
                {
                    if (filteredList.Contains(child.Term.ToString()))
                    {
                        // Ends the walk over all remaining children, not only the filtered one.
                        break;
                    }

                    foreach (var childNode in PureTraversal(child))
                    {
                        yield return childNode;
                    }

                    continue;
                }

                yield return child;
            }
        }
    }
}
